/*
 * At start, spins the rigidbody with a random angular velocity scaled by tumble.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour {
    [SerializeField] private float tumble;

    private void Start()
    {
        GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * tumble;
    }
}
