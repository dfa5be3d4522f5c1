/*
 * Makes the object drift gently around its start position and slowly change its roll. Both come
 * from products of sine waves over time.
 */
using UnityEngine;

public class PiriSenpai : MonoBehaviour
{
    private Vector3 startPosition = Vector3.zero;
    private Vector3 targetPosition = Vector3.zero;

    private float angle = 15;

    private void Start()
    {
        startPosition = transform.position;
        targetPosition = startPosition;
    }

    private void FixedUpdate()
    {
        float x = 0.05f * Mathf.Sin(Time.time * 2.56f) * Mathf.Sin(Time.time * 1.32f);
        float y = 0.08f * Mathf.Sin(Time.time * 1.54f) * Mathf.Sin(Time.time * 3.99f);

        float degree = 1.5f * Mathf.Sin(Time.time * 1.74f) * Mathf.Sin(Time.time * 3.43f);

        // The per-step change swings between about −1.5 and 1.5 degrees, and the angle accumulates
        // it without bound.
        angle += degree;

        // Closing 10% of the gap each fixed step eases the object toward the wobbling target.
        transform.position = Vector3.Lerp(transform.position, targetPosition + new Vector3(x, y, 0), 0.1f);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
