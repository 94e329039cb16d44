/*
 * Moves a fire hazard up or down at a speed picked once between MinSpeed and MaxSpeed, reversing
 * and flipping its sprite whenever it meets ground or another fire. The first contact with the
 * player deals Damage, attaches the hit effect to the player, plays sound 18 and destroys the
 * fire. OnEnable also reverses it if its Check child already overlaps ground.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
    private HealthManager hm;
    private Rigidbody2D rgb;
    SoundManager sm;
    Transform player;

    public float MinSpeed, MaxSpeed;
    float Speed, CurrentSpeed;
    public int Damage;
    public string Effect;
    Transform Check;
    private bool IsPlayer;

    void Start() {
        player = GameObject.FindWithTag("Player").transform;
        hm = player.GetComponent<HealthManager>();
        rgb = GetComponent<Rigidbody2D>();
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        // Speed holds the magnitude and CurrentSpeed carries the sign, so movement starts upward
        // when Speed is positive.
        CurrentSpeed = Speed = Random.Range(MinSpeed, MaxSpeed);
        Check = transform.FindChild("Check");
    }

    void OnEnable() {
        // OnEnable runs before Start, so Check is still null on the first enable and this only
        // acts when the object is enabled again later.
        if (Check != null) {
            if (Physics2D.OverlapCircle(Check.position, 0.5f, LayerMask.GetMask("Ground")))
                ChangeSpeed();
        }
    }

    void Update() {
        if (!IsPlayer)
            rgb.velocity = new Vector2(rgb.velocity.x, CurrentSpeed);
        else rgb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player") && !IsPlayer) {
            IsPlayer = true;
            hm.TakeDamage (Damage, 0, 10);
            var clone = Instantiate (Effects.Instance.GetEffectByName(Effect),
                new Vector2(transform.position.x, player.position.y), Quaternion.identity) as GameObject;
            clone.transform.SetParent(player);
            sm.PlaySound(18, 5);
            Destroy (gameObject);
        }
        if (other.CompareTag("Ground")  || other.CompareTag("Fire") && !IsPlayer) {
            ChangeSpeed();
        }
    }

    void ChangeSpeed() {
        // With Speed 3 moving up (CurrentSpeed 3), this turns it to -3 with y scale -1, and the
        // next call restores 3 with scale 1.
        if (CurrentSpeed > 0) {
            CurrentSpeed = -Speed;
            transform.localScale = new Vector3 (1, -1, 1);
        }
        else {
            CurrentSpeed = Speed;
            transform.localScale = new Vector3 (1, 1, 1);
        }
    }
}
