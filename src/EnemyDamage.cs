using UnityEngine;

/// <summary>
/// An enemy's damage, knock and hit effect by attack (attacks numbered from 1). Attacks 1 and 2
/// are the combo, 3 and up the skills, and Damages.Length the default attack.
/// </summary>
public class EnemyDamage : MonoBehaviour {
    Animator anim;
    EnemyHealth eh;

    public int[] Damages;
    public float[] Knocks;
    public string[] _Effects;
    public float Reach = 2f;
    [HideInInspector]
    public int CurrentAttack, CurrentDefAttack, CurrentAttack_J;
    [HideInInspector]
    public bool IsReadyAttack_J = true;

    void Awake() {
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemyHealth>();
    }

    public void StartAttacks(int Attack) {
        CurrentAttack = CurrentDefAttack = Attack;
        // The skills are not knocked back.
        eh.IsKnock = Attack < 3;
        anim.SetInteger("Attacks", Attack);
    }

    /// <summary>
    /// The last attack started, so a bullet that lands after its attack ended keeps its values.
    /// </summary>
    public int GetIndex() {
        return CurrentDefAttack - 1;
    }

    /// <summary>
    /// Animation event at the end of every attack.
    /// </summary>
    void EndAttacks() {
        CurrentAttack = 0;
        IsReadyAttack_J = true;
        eh.IsKnock = true;
        anim.SetInteger("Attacks", 0);
    }

    /// <summary>
    /// Hits the player within Reach with the current attack's damage, knock and effect.
    /// </summary>
    public void HandledDamage(bool parentFx) {
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null)
            return;
        Vector2 distance = player.transform.position - transform.position;
        if (Mathf.Abs(distance.x) > Reach || Mathf.Abs(distance.y) > Reach)
            return;
        int index = GetIndex();
        GameObject clone = Instantiate(Effects.Instance.GetEffectByName(_Effects[index]),
            player.transform.position, Quaternion.identity) as GameObject;
        if (parentFx)
            clone.transform.SetParent(player.transform);
        player.GetComponent<HealthManager>().TakeDamage(Damages[index],
            Knocks[index] * transform.localScale.x, CurrentAttack);
    }
}
