/*
 * Whenever an object tagged Player enters this trigger, the shared HealthDings instance applies
 * asteroid damage to the player.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag.Equals("Player"))
        {
            Debug.Log("Moop");
            HealthDings.Instance.AssHit();
        }
    }
}
