/*
 * Passes an attack on to EnemyDamage.HandledDamage, with true only for argument 1, and does
 * nothing while ed is unset.
 */
using UnityEngine;

public class EnemySkills : MonoBehaviour {
    [HideInInspector]
    public EnemyDamage ed;

    void TakeDamage (int SetParentFX) {
        if (ed == null) return;
        bool IsParent = false;
        if (SetParentFX == 1)
            IsParent = true;
        ed.HandledDamage(IsParent);
    }
}
