using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the effect of the enemy's current attack (the clip's event) before the enemy and hands
/// its bullets and skills the enemy's EnemyDamage.
/// </summary>
public class EnemyAttacks : MonoBehaviour {
    EnemyDamage ed;
    List<GameObject> clones = new List<GameObject>();

    public string[] Skills;
    public Vector2[] Points;

    void Awake() {
        ed = GetComponent<EnemyDamage>();
    }

    void InstanceEffects() {
        int index = ed.GetIndex();
        GameObject clone = Instantiate(Effects.Instance.GetEffectByName(Skills[index]),
            transform.position, Quaternion.identity) as GameObject;
        // Parented, so the effect takes the enemy's facing.
        clone.transform.SetParent(transform);
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Points[index];
        foreach (Bullet2 b in clone.GetComponentsInChildren<Bullet2>(true)) b.ed = ed;
        foreach (Bullet3 b in clone.GetComponentsInChildren<Bullet3>(true)) b.ed = ed;
        foreach (Bullet4 b in clone.GetComponentsInChildren<Bullet4>(true)) b.ed = ed;
        foreach (EnemySkills s in clone.GetComponentsInChildren<EnemySkills>(true)) s.ed = ed;
        // A projectile flies on its own.
        if (clone.GetComponent<Bullet4>() != null)
            clone.transform.SetParent(null);
        clones.RemoveAll(c => c == null);
        clones.Add(clone);
    }

    public void DestroyEffectClones() {
        foreach (GameObject clone in clones)
            if (clone != null)
                Destroy(clone);
        clones.Clear();
    }
}
