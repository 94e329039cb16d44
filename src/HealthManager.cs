using System.Collections;
using UnityEngine;

/// <summary>
/// The player's health. No damage while OnLockHealth or dead; a knock pushes the player and breaks
/// the player's attack unless BreakKnock; at no health the player dies and the Lose menu opens.
/// </summary>
public class HealthManager : MonoBehaviour {
    Rigidbody2D rgb;
    Animator anim;
    Controller ctl;
    Attacks attacks;
    GameObject LoseMenu;

    public int MaxHealth = 1000;
    public float TimeKnock = 0.2f;
    [HideInInspector]
    public int Health;
    [HideInInspector]
    public bool IsDead, IsKnock, BreakKnock, OnLockHealth;

    void Start() {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        ctl = GetComponent<Controller>();
        attacks = GetComponent<Attacks>();
        LoseMenu = GameObject.Find("Information").transform.FindChild("Lose Menu").gameObject;
        Health = MaxHealth;
    }

    /// <summary>
    /// With no damage given, as from the fall-out zone, it takes all the health. Attack is the
    /// attacker's attack number. The hurt animation plays unless Hurt is false or the player's
    /// attack goes on.
    /// </summary>
    public void TakeDamage(int Damage = int.MaxValue, float Knock = 0, int Attack = 0, bool Hurt = true) {
        if (IsDead || OnLockHealth)
            return;
        if (Damage >= Health) {
            Health = 0;
            IsDead = true;
            rgb.velocity = Vector2.zero;
            anim.Play("Dead");
            LoseMenu.SetActive(true);
            return;
        }
        Health -= Damage;
        if (!BreakKnock && Knock != 0) {
            if (ctl.CurrentAttack != 0) {
                attacks.StopActions();
                attacks.ClearObjs();
                ctl.EndAttacks();
            }
            StartCoroutine(Knocked(Knock));
        }
        if (Hurt && ctl.CurrentAttack == 0)
            anim.Play("Hurt");
    }

    IEnumerator Knocked(float Knock) {
        IsKnock = true;
        rgb.velocity = new Vector2(Knock, rgb.velocity.y);
        yield return new WaitForSeconds(TimeKnock);
        rgb.velocity = new Vector2(0, rgb.velocity.y);
        IsKnock = false;
    }

    public void Revival() {
        Health = MaxHealth;
        IsDead = false;
        anim.Play("Idle");
    }
}
