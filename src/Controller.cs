using ControlFreak2;
using UnityEngine;

/// <summary>
/// The player's start: the on-screen keys move the player (A, D), attack with a combo of
/// attacks 1 and 2 (J) and start the skills 3, 4 and 5 (U, I, O). The clips' events do the rest.
/// </summary>
public class Controller : MonoBehaviour {
    Rigidbody2D rgb;
    Animator anim;
    HealthManager hm;
    BoxCollider2D box;
    LayerMask GroundMask;

    public float Speed = 5f;
    [HideInInspector]
    public int CurrentAttack;
    [HideInInspector]
    public bool IsJump, IsRealGround;
    int CurrentAttack_J;

    void Start() {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        hm = GetComponent<HealthManager>();
        box = GetComponent<BoxCollider2D>();
        GroundMask = LayerMask.GetMask("Ground");
        GetComponent<Attacks>().character = (Characters)System.Enum.Parse(typeof(Characters),
            Library.CurrentCharcter.Replace(" ", string.Empty));
        UnLockRgb();
    }

    void Update() {
        IsRealGround = Physics2D.OverlapCircle(new Vector2(transform.position.x, box.bounds.min.y), 0.1f, GroundMask);
        // A jump ends when the feet touch the ground.
        if (IsJump && IsRealGround && rgb.velocity.y <= 0) {
            IsJump = false;
            anim.Play("Idle");
        }
        if (hm.IsDead || hm.IsKnock || CurrentAttack != 0)
            return;

        float h = 0;
        if (CF2Input.GetKey(KeyCode.A) || CF2Input.GetKey(KeyCode.LeftArrow))
            h = -1;
        else if (CF2Input.GetKey(KeyCode.D) || CF2Input.GetKey(KeyCode.RightArrow))
            h = 1;
        if (h != 0)
            transform.localScale = new Vector3(h, 1, 1);
        rgb.velocity = new Vector2(h * Speed, rgb.velocity.y);
        anim.SetFloat("Speed", Mathf.Abs(h));

        if (CF2Input.GetKeyDown(KeyCode.J)) {
            CurrentAttack_J = CurrentAttack_J % 2 + 1;
            StartAttack(CurrentAttack_J);
        }
        else if (CF2Input.GetKeyDown(KeyCode.U))
            StartAttack(3);
        else if (CF2Input.GetKeyDown(KeyCode.I))
            StartAttack(4);
        else if (CF2Input.GetKeyDown(KeyCode.O))
            StartAttack(5);
    }

    void StartAttack(int attack) {
        CurrentAttack = attack;
        rgb.velocity = new Vector2(0, rgb.velocity.y);
        anim.SetFloat("Speed", 0);
        anim.Play("Attack" + attack);
    }

    public void LockRgb() {
        Library.LockRigibody2D(true, true);
        rgb.constraints = Library.rgbc;
    }

    public void UnLockRgb() {
        Library.LockRigibody2D(false, false);
        rgb.constraints = Library.rgbc;
    }

    /// <summary>
    /// The attack is over: the player is free again and the animator back to idle at normal speed.
    /// </summary>
    public void EndAttacks() {
        CurrentAttack = 0;
        hm.BreakKnock = false;
        anim.speed = 1;
        anim.Play("Idle");
    }
}
