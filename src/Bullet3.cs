using UnityEngine;

/// <summary>
/// Deals one enemy attack to the player once UsedTrigger has set its flag, and IsTakeDamage keeps
/// it to a single hit. Damage, knockback and effect all come from EnemyDamage at the same index.
/// </summary>
public class Bullet3 : MonoBehaviour {
    [HideInInspector]
    public EnemyDamage ed;

    bool UseTakeDamage, IsTakeDamage;

    void UsedTrigger() {
        UseTakeDamage = true;
    }

    void Update() {
        if (UseTakeDamage && !IsTakeDamage) {
            IsTakeDamage = true;
            int index = ed.GetIndex();
            GameObject Player = GameObject.FindWithTag("Player");
            if (Player == null) return;
            Instantiate(Effects.Instance.GetEffectByName(ed._Effects[index]),
                 Player.transform.position, Quaternion.identity);
            Player.GetComponent<HealthManager>().TakeDamage(ed.Damages[index],
                ed.Knocks[index] * -transform.localScale.x, ed.CurrentAttack);
        }
    }

    void OnDestroy() {
        Destroy(gameObject);
    }
}
