/*
 * Child trigger of a beam. When it targets the player, it reports the hit to the parent Bullet2;
 * otherwise it hands the struck enemy to the player's DamageManager.
 */
using UnityEngine;

public class _Bullet2 : MonoBehaviour {
    public bool IsPlayer = true;

    void OnTriggerEnter2D (Collider2D other) {
        string TagName = "Player";
        if (!IsPlayer) TagName = "Enemy";
        if (other.CompareTag(TagName)) {
            if (IsPlayer)
                transform.parent.GetComponent<Bullet2>().TakeDamage();
            else {
                DamageManager _dm = GameObject.FindWithTag("Player").GetComponent<DamageManager>();
                _dm.HandledDamage(true, other.gameObject);
            }
        }
    }
}
