/*
 * Calls the parameterless HealthManager.TakeDamage on any collider tagged Player that enters this
 * trigger.
 */
using UnityEngine;

public class CheckDead : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other) {
        if(other.CompareTag("Player")) {
            other.GetComponent<HealthManager>().TakeDamage();
        }
    }
}
