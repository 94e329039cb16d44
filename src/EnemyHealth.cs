using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy's health. A hit stops it for a moment and knocks it back when IsKnock; at no health it
/// dies and is put away after TimeDead.
/// </summary>
public class EnemyHealth : MonoBehaviour {
    Rigidbody2D rgb;
    Animator anim;
    TakeHP takeHP;
    Coroutine _Hit;

    public int MaxHealth = 1000;
    public float TimeHit = 0.2f;
    public float TimeDead = 1f;
    [HideInInspector]
    public int Health;
    [HideInInspector]
    public bool IsDead, IsHit, IsKnock = true;

    void Awake() {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        takeHP = GetComponentInChildren<TakeHP>();
        Health = MaxHealth;
    }

    /// <summary>
    /// Percent is 100 for a plain hit and 150 for a critical one.
    /// </summary>
    public void TakeDamage(int value, float knock, int percent) {
        if (IsDead)
            return;
        Health -= value * percent / 100;
        if (Library.ShowDamages && takeHP != null)
            takeHP.ShowEffect(value, percent);
        if (Health <= 0) {
            Health = 0;
            IsDead = true;
            rgb.velocity = Vector2.zero;
            anim.Play("Dead");
            Invoke("PutAway", TimeDead);
            return;
        }
        if (_Hit != null)
            StopCoroutine(_Hit);
        _Hit = StartCoroutine(Hit(knock));
    }

    IEnumerator Hit(float knock) {
        IsHit = true;
        if (IsKnock)
            rgb.velocity = new Vector2(knock, 0);
        yield return new WaitForSeconds(TimeHit);
        rgb.velocity = Vector2.zero;
        IsHit = false;
    }

    void PutAway() {
        gameObject.SetActive(false);
    }
}
