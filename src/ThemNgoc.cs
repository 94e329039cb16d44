using UnityEngine;

/// <summary>
/// The enemy that adds an orb: when it dies it leaves the orb where it fell, for the enemies
/// whose zone holds it to chase.
/// </summary>
public class ThemNgoc : MonoBehaviour {
    EnemyHealth eh;
    bool IsDropped;

    public GameObject Dragonball;

    void Start() {
        eh = GetComponent<EnemyHealth>();
    }

    void Update() {
        if (eh.IsDead && !IsDropped) {
            IsDropped = true;
            Library.Dragonball.Add(Instantiate(Dragonball, transform.position, Quaternion.identity) as GameObject);
        }
    }
}
