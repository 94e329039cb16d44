using UnityEngine;

/// <summary>
/// The player's damage by attack (attacks numbered from 1, so attack n reads index n - 1). It
/// grows by 5 percent a level of the selected character, and a critical hit is 150 percent.
/// </summary>
public class DamageManager : MonoBehaviour {
    Controller ctl;

    public int[] MinusHealths;
    public float[] Knocks;
    public float[] Reaches;
    public string[] _Effects;
    public int CriticalRate = 10;
    int DefAttack = 1;

    void Start() {
        ctl = GetComponent<Controller>();
    }

    void Update() {
        // The last attack started, so a bullet that lands after its attack ended keeps its values.
        if (ctl.CurrentAttack != 0)
            DefAttack = ctl.CurrentAttack;
    }

    /// <summary>
    /// A bullet or beam part of the player's hit this enemy.
    /// </summary>
    public void HandledDamage(bool parentFx, GameObject enemy) {
        EnemyHealth eh = enemy.GetComponent<EnemyHealth>();
        if (eh != null)
            Hit(eh, parentFx);
    }

    /// <summary>
    /// Skill's event: every enemy within the attack's reach in front of the player.
    /// </summary>
    public void Damages(bool parentFx) {
        float dir = transform.localScale.x;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
            EnemyHealth eh = enemy.GetComponent<EnemyHealth>();
            float x = (enemy.transform.position.x - transform.position.x) * dir;
            float y = Mathf.Abs(enemy.transform.position.y - transform.position.y);
            if (eh != null && x >= 0 && x <= Reaches[DefAttack - 1] && y <= Reaches[DefAttack - 1])
                Hit(eh, parentFx);
        }
    }

    void Hit(EnemyHealth eh, bool parentFx) {
        int index = DefAttack - 1;
        int level = Library.LevelCharacter(Library.CurrentCharcter, -1);
        int value = Mathf.RoundToInt(MinusHealths[index] * (1 + (level - 1) * 0.05f));
        int percent = Random.Range(0, 100) < CriticalRate ? 150 : 100;
        eh.TakeDamage(value, Knocks[index] * transform.localScale.x, percent);
        GameObject clone = Instantiate(Effects.Instance.GetEffectByName(_Effects[index]),
            eh.transform.position, Quaternion.identity) as GameObject;
        if (parentFx)
            clone.transform.SetParent(eh.transform);
    }
}
