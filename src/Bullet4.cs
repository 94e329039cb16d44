using UnityEngine;

/// <summary>
/// Flies an enemy projectile toward its Target child and hits the player at most once. On the first
/// contact with the player it plays sound 18, spawns the attack's effect, applies damage and
/// knockback from EnemyDamage and destroys itself. If it hits nothing, WaitDestroy removes it after
/// TimeDestroy seconds.
/// </summary>
public class Bullet4 : MonoBehaviour {
    [HideInInspector]
    public EnemyDamage ed;
    private Rigidbody2D rgb;
    SoundManager sm;

    public float Speed, TimeDestroy = 1.5f;
    public int IndexSound;
    private Vector2 Direction;
    private Transform Target;
    bool IsExplosion;

    void Start () {
        rgb = GetComponent<Rigidbody2D>();
        Target = transform.FindChild("Target");
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        Direction = Target.position - transform.position;
        Direction.Normalize();
        Invoke("WaitDestroy", TimeDestroy);
    }

    void Update () {
        if(!IsExplosion)
            rgb.velocity = Direction * Speed;
        else rgb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }

    void OnTriggerEnter2D (Collider2D other) {
        if(other.CompareTag("Player") && !IsExplosion) {
            sm.PlaySound(18, 5);
            int index = ed.GetIndex();
            Instantiate(Effects.Instance.GetEffectByName(ed._Effects[index]),
                transform.position, Quaternion.identity);
            other.GetComponent<HealthManager>().TakeDamage(ed.Damages[index],
                ed.Knocks[index] * transform.localScale.x, ed.CurrentAttack);
            OnDestroyThis();
            // Destroy waits for the end of the frame, so this flag still blocks a second trigger
            // within the same frame.
            IsExplosion = true;
        }
    }

    void WaitDestroy() {
        if (!IsExplosion) OnDestroyThis();
    }

    void OnDestroyThis () {
        Destroy(gameObject);
    }
}
