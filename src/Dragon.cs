/*
 * A flying enemy that waits until its child trigger first reports the player, then loops: rise,
 * hover frozen, dive at the player's position, and after hitting ground during the dive, stall and
 * repeat. The Fly coroutine only sets Speed and IsFly; Update copies Speed into the velocity every
 * frame while IsFly is set. isChase lets a ground hit end the dive, and trigger callbacks after
 * the first deal contact damage. Death stops all coroutines and freezes the body.
 */
using System.Collections;
using UnityEngine;

public class Dragon : MonoBehaviour {

    private Rigidbody2D rgb;
    private Animator anim;
    Triggers triggers;
    private MainCamera mc;
    private EnemyHealth eh;
    private HealthManager hm;
    private AudioSource[] Audios;
    public AudioClip[] clips;

    private Transform player;
    Vector2 Speed;

    public float FlyUp;
    public float SpeedChase;
    public float TimeDelay = 1.5f;
    public int Damage;

    bool IsPlayer, IsFly;
    bool isChase;

    void Start() {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        mc = Camera.main.GetComponent<MainCamera>();
        eh = GetComponent<EnemyHealth>();
        Audios = GetComponents<AudioSource>();
        triggers = GetComponentInChildren<Triggers>();
        triggers.SetEventTrigger("Player");
        triggers.CallBack = OnPlayer;

        player = GameObject.FindWithTag("Player").transform;
        hm = player.GetComponent<HealthManager>();
    }

    void OnPlayer() {
        if (!IsPlayer) {
            // The first contact removes the first BoxCollider2D on the trigger object and starts
            // the loop. Later callbacks deal damage, with a knockback of localScale.x * 2, for
            // example -2 when facing left.
            Destroy(triggers.GetComponents<BoxCollider2D>()[0]);
            IsPlayer = true;
            StartCoroutine(Fly());
        } else {
            hm.TakeDamage(Damage, transform.localScale.x * 2,1,false);
        }
    }

    IEnumerator Fly() {
        yield return new WaitForSeconds(TimeDelay);
        IsFly = true;
        // Keeps the horizontal velocity and rises at FlyUp for 0.3 seconds.
        Speed = new Vector2(rgb.velocity.x, FlyUp);
        yield return new WaitForSeconds(0.3f);
        IsFly = false;
        anim.Play("Wait");
        // Holds the dragon still for TimeDelay / 2 seconds (0.75 with the default 1.5). Because
        // IsFly is false, Update keeps turning it to face the player.
        rgb.constraints = RigidbodyConstraints2D.FreezeAll;
        yield return new WaitForSeconds(TimeDelay / 2);
        rgb.constraints = RigidbodyConstraints2D.FreezeRotation;
        anim.Play("Fly");
        // The direction is taken once, so the dive heads straight at where the player was. For
        // example, an offset of (3, -4) normalizes to (0.6, -0.8), and with SpeedChase 10 that
        // gives (6, -8).
        Vector2 NewSpeed = player.position - this.transform.position;
        NewSpeed.Normalize();
        Speed = NewSpeed * SpeedChase;
        Audios[0].clip = clips[0];
        Audios[0].Play();
        IsFly = true;
        yield return new WaitForSeconds(0.2f);
        // Ground contacts in the first 0.2 seconds of the dive are ignored because isChase is
        // still false.
        isChase = true;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Ground") && isChase) {
            isChase = false;
            anim.Play("Idle");
            // IsFly stays true, so Update keeps pushing down at SpeedChase. FlyAgain waits
            // TimeDelay and Fly waits TimeDelay again, which makes a 3 second stall with the
            // default.
            Speed = new Vector2(0, -SpeedChase);
            mc.ShakeCamera(0.2f,1, true);
            StartCoroutine(FlyAgain());
            Audios[1].Play();
            Audios[0].clip = clips[1];
            Audios[0].Play();
        }
    }

    IEnumerator FlyAgain() {
        yield return new WaitForSeconds(TimeDelay);
        StartCoroutine(Fly());
    }

	void Update () {
        if (eh.IsDead) {
            StopAllCoroutines();
            rgb.constraints = RigidbodyConstraints2D.FreezeAll;
            return;
        }
        if (IsFly) {
            rgb.velocity = Speed;
        }

        if (IsPlayer && !IsFly) {
            float dir = 1;
            if (player.position.x - transform.position.x < 0) {
                dir = -1;
            }
            transform.localScale = new Vector3(dir, 1, 1);
        }
    }
}
