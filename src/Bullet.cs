/*
 * Moves a player projectile in a straight line toward its Target child and handles its first
 * qualifying hit. When it touches an enemy, or ground while GroundExplosion is set, it plays a
 * sound, can shake the camera, spawns the named explosion effect and passes the enemy to the
 * player's DamageManager. Single-target bullets then destroy themselves, and the others keep
 * flying until TimeDestroy runs out.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    private Rigidbody2D rgb;
    private MainCamera mc;
    private SoundManager sm;

    private Vector2 point_Target;
    private Transform Target;

    public float Speed = 15;
    public float TimeDestroy = 2f;
    public float TimeShake = 0.3f;
    public float Shake = 0.05f;
    public bool IsShake = false;
    public bool UntilFx = false;

    public int IndexSound = 9;
    public bool GroundExplosion = true;
    public bool SingleEnemy = true;
    public string EffectExplosion = "Trung don 1";
    bool IsHit;

    void Start() {
        if (IsShake)
            mc = Camera.main.GetComponent<MainCamera>();
        rgb = GetComponent<Rigidbody2D>();
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        Target = transform.FindChild("Target");
        // The direction is fixed once, from the Target child's offset, and normalized so that
        // Speed alone sets the pace.
        point_Target = Target.position - transform.position;
        point_Target.Normalize();
        Invoke("OnDestroy", TimeDestroy);
    }

    void Update() {
        rgb.velocity = point_Target * Speed; //bay
    }

    void OnDestroy() {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other) {
        bool isG = other.CompareTag("Ground");
        bool isE = other.CompareTag("Enemy");
        if (!IsHit && (isG && GroundExplosion || isE)) {
            sm.PlaySound(IndexSound, 3);
            if (IsShake)
                mc.ShakeCamera(Shake, TimeShake, true);
            // An empty EffectExplosion name skips the effect, but the hit still deals damage.
            if (EffectExplosion.Length != 0) { 
                var clone = Instantiate(Effects.Instance.GetEffectByName(EffectExplosion),
                transform.position, Quaternion.identity) as GameObject;
                // UntilFx effects get the struck enemy as Target, so they don't damage it a second
                // time.
                if (UntilFx) clone.GetComponent<UntilEffect>().Target = other.gameObject;
            }
            if (isE) {
                DamageManager _dm = GameObject.FindWithTag("Player").GetComponent<DamageManager>();
                _dm.HandledDamage(false, other.gameObject);
            }
            // Destroy waits for the end of the frame, so IsHit stops a second hit before it.
            IsHit = SingleEnemy;
            if (SingleEnemy)
                OnDestroy();
        }
    }
}
