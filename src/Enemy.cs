/*
 * An enemy that patrols, chases and attacks inside a rectangle bounded by the Trai, Phai, Tren and
 * Duoi transforms. Each Update that isn't dead, broken off or paused runs Moves. Moves calls
 * ChasePlayer to pick a target (the player or a dragonball inside the zone) and set the movement
 * and facing flags, then LockandUnLockRgbY to adjust the body constraints. After that it probes
 * for turn points, schedules attacks through coroutines and writes the velocity. Each coroutine
 * handle is paired with a bool that marks its wait as pending, so the wait can be cancelled, and
 * OnDisable clears all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {

    Rigidbody2D rgb;
    Animator anim;
    EnemyHealth eh;
    EnemyDamage ed;
    HealthManager hm;
    EnemyAttacks ea;
    AudioSource Audio;

    [HideInInspector]
    public ThemNgoc tn;

    /// <summary>
    /// Each handle is paired with a flag: IsWaitComeBack, IsWaitUsedSkill and IsWaitAttackDefault
    /// say whether the wait is pending, and the handle lets StopCoroutine end it early.
    /// </summary>
    Coroutine _WaitComeBack, _WaitUsedSkill, _WaitAtackDefault;

    Transform Player, DefPlayer;
    Transform Right, Bottom;
    public Transform Trai, Phai, Tren, Duoi;
    [HideInInspector]
    public GameObject Dragonball;

    [SerializeField]
    float MinSpeed;
    [SerializeField]
    float MaxSpeed;
    [HideInInspector]
    public float CurrentSpeed;
    float CurrentFly;
    public float DistancePlayerX,DistancePlayerY;
    /// <summary>
    /// These hold the inspector distances so that UnlockChaseDragonball can restore them after
    /// OnDragonBall shrinks both to 0.2.
    /// </summary>
    float DefDistancePlayerX, DefDistancePlayerY;
    float Speed = 10;
    float Fly = 10;
    float DefX;
    float FixPointX, FixPointY;
    int DefTotalDragonBall;

    public Vector2 _RdAttackDefault = new Vector2(0.6f, 1f);
    public Vector2 _RdAttackSkills = new Vector2(1f, 2f);

    bool IsLRPoint,IsWaitComeBack,IsWaitMove,IsPlayer,IsDetectPlayer, IsStoprgb, IsMoveX, IsMoveY;
    bool IsLockRgbY, IsCheckRgbY, IsPause, IsWaitUsedSkill, IsPauseRgb;
    bool IsWaitAttackDefault,IsDragonball;

    public bool IsAttackDefault;
    public bool IsChaseDragonBall = true;
    [HideInInspector]
    public bool BreakToAll;


    LayerMask LRPoint, GroundMask;
    RigidbodyConstraints2D LockY, UnLockY, DefRgb;

    void Start () {
        GetObjs();
        SetReferences();
        SetVolumeSoundEnemy();
    }

    void GetObjs() {
        Player = DefPlayer = GameObject.FindWithTag("Player").transform;
        Right = transform.FindChild("Right");
        Bottom = transform.FindChild("Bottom");
    }

    void SetReferences() {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemyHealth>();
        ed = GetComponent<EnemyDamage>();
        hm = Player.GetComponent<HealthManager>();
        ea = GetComponent<EnemyAttacks>();
        tn = GetComponent<ThemNgoc>();
        Audio = GetComponent<AudioSource>();
        LRPoint = LayerMask.GetMask("LRPoint");
        GroundMask = LayerMask.GetMask("Ground");

        // Each constraint value is read back from Library.rgbc right after its call, so each call
        // must stay directly before its read.
        Library.LockRigibody2D(false, true);
        LockY = Library.rgbc;
        Library.LockRigibody2D(false, false);
        UnLockY = Library.rgbc;

        // Half the width of Trai's collider (and half the height of Tren's) insets the zone on
        // every side. For example, a width of 2 moves the left and right edges 1 unit inward.
        FixPointX = (Trai.GetComponent<BoxCollider2D>().bounds.size.x / 2);
        FixPointY = (Tren.GetComponent<BoxCollider2D>().bounds.size.y / 2);
        // The speed is rolled once per enemy, between MinSpeed and MaxSpeed.
        Speed = Random.Range(MinSpeed, MaxSpeed);
        CurrentSpeed = Speed;
        DefDistancePlayerX = DistancePlayerX;
        DefDistancePlayerY = DistancePlayerY;
    }

    public void SetVolumeSoundEnemy() {
        if (Audio != null) {
            Audio.volume = Library.SoundFx;
        }
    }

    void CheckVolumeSound() {
        if (Audio != null && Library.SoundFxVolume != Audio.volume) {
            Audio.volume = Library.SoundFxVolume;
        }
    }

    bool CheckLRPoint() {
        return Physics2D.OverlapCircle(Right.position, 0.1f, LRPoint);
    }

    bool CheckGround() {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, GroundMask);
    }

    void Update () {
        CheckVolumeSound();
        // Volume syncing runs before this return, so it still follows the setting while the enemy
        // is dead or broken off.
        if (eh.IsDead || BreakToAll) { return; }

        if (Library.IsPause) {
            // IsPause makes the freeze run once on entering pause, and the restore below run once
            // on leaving it.
            if (!IsPause) {
                // Speed is set to 0 on entering pause, so pausing freezes movement and
                // animation.
                anim.speed = 0;
                rgb.velocity = Vector2.zero;
                IsPause = true;
            }
            return;
        } else if(IsPause) {
            anim.speed = 1;
            IsPause = false;
        }

        Moves();
    }

    void Moves() {
        ChasePlayer();
        LockandUnLockRgbY();

        // During a hit or a WaitMove, the target and constraint logic above still run, but attacks
        // and velocity are left untouched.
        if (eh.IsHit || IsWaitMove) { return; }

        IsLRPoint = CheckLRPoint();

        Attacks();

        // At a turn point with no attack running, a single WaitComeBack starts and movement stops
        // for this frame. An attack that starts during the wait cancels the turn.
        if (IsLRPoint && !IsWaitComeBack && ed.CurrentAttack == 0) {
            _WaitComeBack = StartCoroutine(WaitComeBack());
            return;
        } else if(ed.CurrentAttack != 0 && IsWaitComeBack){
            StopCoroutine(_WaitComeBack);
            IsWaitComeBack = false;

        } if(!IsLRPoint && !IsDetectPlayer && ed.CurrentAttack == 0) {
            // Example: Speed 4, facing -1 and IsMoveY with CurrentFly 10 give a velocity of (-4,
            // 10). Without IsMoveX the horizontal part is 0.
            IsStoprgb = true;
            if (IsMoveX) {
                CurrentSpeed = Speed ;
            } else {
                CurrentSpeed = 0;
            }

            if(!IsMoveY) {
                CurrentFly = 0;
            }
            rgb.velocity = new Vector2(CurrentSpeed * transform.localScale.x, CurrentFly );
        } else {
            // IsStoprgb makes the velocity zero out once when movement stops, and after that
            // physics moves the body freely.
            if(IsStoprgb) {
                rgb.velocity = Vector2.zero;
                IsStoprgb = false;
            }

            CurrentSpeed = 0;
        }

        anim.SetFloat("Speed", Mathf.Abs(CurrentSpeed));
    }

    void LockandUnLockRgbY() {

        // Attack numbers above 2 freeze the body. The earlier constraints are saved in DefRgb and
        // restored once the attack number is 2 or lower.
        if(ed.CurrentAttack > 2) {
            if (!IsPauseRgb) {
                DefRgb = rgb.constraints;
                rgb.constraints = RigidbodyConstraints2D.FreezeAll;
                IsPauseRgb = true;
            }
            return;
        } else if(IsPauseRgb) {
            rgb.constraints = DefRgb;
            IsPauseRgb = false;
        }

        // Y is unlocked while vertical movement is wanted and locked otherwise. IsLockRgbY makes
        // each switch happen once per change.
        if (IsLockRgbY && IsMoveY) {
           IsLockRgbY = IsCheckRgbY = false;
           rgb.constraints = UnLockY;
        } else if (!IsLockRgbY && !IsMoveY) {
            IsLockRgbY = IsCheckRgbY = true;
            rgb.constraints = LockY;
        }

        // After a lock, the first frame where Bottom touches ground switches to UnLockY once and
        // clears IsCheckRgbY.
        if (IsLockRgbY && IsCheckRgbY && CheckGround()) {
            rgb.constraints = UnLockY;
            IsCheckRgbY = false;

        }
    }

    void ChasePlayer() {
        OnDragonBall();
        // The target only counts when it lies strictly inside the inset zone.
        IsPlayer = Player.position.x > Trai.position.x + FixPointX && Player.position.x < Phai.position.x - FixPointX && Player.position.y > Duoi.position.y + FixPointY && Player.position.y < Tren.position.y - FixPointY;
        if (IsPlayer) {
            float x = Player.position.x - transform.position.x;
            float y = Player.position.y - transform.position.y;
            IsDetectPlayer = false;
            // With DistancePlayerX 1.5, a target 2 units away sets IsMoveX and one 1 unit away
            // clears it.
            if (Mathf.Abs(x) <= DistancePlayerX ) {
                IsMoveX = false;
            } else {
                IsMoveX = true;
            }

            if(Mathf.Abs(y) > DistancePlayerY ) {
                IsMoveY = true;
                // CurrentFly takes the sign of the vertical offset and the magnitude of Fly.
                if (y < 0) {
                    CurrentFly = -Fly;
                } else {
                    CurrentFly = Fly;
                }
            } else {
                IsMoveY = false;
            }

            float dir = 1;
            if (x < 0) {
                dir = -1;
            }

            // DefX keeps the last facing, so the scale is written only when the direction changes,
            // and never during attacks numbered 3 or higher. It is reset to 0 when the target
            // leaves, so the facing is written again on re-entry.
            if(DefX != dir && ed.CurrentAttack < 3) {
                transform.localScale = new Vector3(dir, 1, 1);
                DefX = dir;
            }

            if (!IsMoveX && !IsMoveY) {
                IsDetectPlayer = true;
            }
        } else {
            // With no target in the zone the enemy patrols horizontally only.
            IsDetectPlayer = IsMoveY = false;
            IsMoveX = true;
        }

        if (!IsPlayer ) {
            DefX = 0;
        }

        // A target inside the zone cancels any pending turnaround.
        if(IsWaitComeBack && IsPlayer) {
            StopCoroutine(_WaitComeBack);
            IsWaitComeBack = false;
        }
    }

    void Attacks() {
        if(hm.IsDead) { return; }

        // The close attack alternates: CurrentAttack_J goes up before use and resets after
        // reaching 2, giving 1, 2, 1, 2. IsReadyAttack_J is cleared here.
        if (ed.CurrentAttack == 0 && IsDetectPlayer && ed.IsReadyAttack_J) {
            CancelUsedSkill();
            ed.IsReadyAttack_J = false;
            ed.CurrentAttack_J++;
            ed.StartAttacks(ed.CurrentAttack_J);
            if(ed.CurrentAttack_J >= 2) {
                ed.CurrentAttack_J = 0;
            }
        } else if(ed.CurrentAttack == 0 && !IsDetectPlayer && IsPlayer && !IsWaitUsedSkill && ed.Damages.Length > 2 ) {
            _WaitUsedSkill = StartCoroutine(WaitUsedSkill());
        } else if(!IsPlayer && IsWaitUsedSkill) {
            CancelUsedSkill();
        }

        // The default attack is scheduled only while the target is outside the zone. A target
        // entering the zone cancels it and sets eh.IsKnock.
        if (!IsPlayer && IsAttackDefault && !IsWaitAttackDefault && ed.CurrentAttack == 0 && !IsWaitComeBack) {
            _WaitAtackDefault = StartCoroutine(WaitAtackDefault());
        } else if (IsPlayer && IsWaitAttackDefault && IsAttackDefault) {
            StopCoroutine(_WaitAtackDefault);
            eh.IsKnock = true;
            IsWaitAttackDefault = false;
        }
    }

    IEnumerator WaitAtackDefault() {
        IsWaitAttackDefault = true;
        yield return new WaitForSeconds(Random.Range(_RdAttackDefault.x, _RdAttackDefault.y));
        if (!IsWaitComeBack) {
            // The default attack number is ed.Damages.Length. It is skipped if a turnaround is
            // pending.
            ed.StartAttacks(ed.Damages.Length);
        }
        IsWaitAttackDefault = false;
    }

    void CancelUsedSkill() {
        if (!IsWaitUsedSkill) { return; }

        if (_WaitUsedSkill !=null) {
            StopCoroutine(_WaitUsedSkill);
            IsWaitUsedSkill = false;
        }
    }

    IEnumerator WaitUsedSkill() {
        IsWaitUsedSkill = true;
        yield return new WaitForSeconds(Random.Range(_RdAttackSkills.x, _RdAttackSkills.y));
        // The integer Random.Range excludes the upper bound. With 5 damages the skill is 3 or 4,
        // and IsAttackDefault adds 5. With exactly 3 damages and no default, Range(3, 3) returns
        // 3.
        int totalSkills = ed.Damages.Length;
        if (IsAttackDefault) {
            totalSkills++;
        }
        ed.StartAttacks(Random.Range(3, totalSkills));
        IsWaitUsedSkill = false;
    }

    /// <summary>
    /// Moves returns early for 0.3 seconds while IsWaitMove is set.
    /// </summary>
    public IEnumerator WaitMove() {
        IsWaitMove = true;
        yield return new WaitForSeconds(0.3f);
        IsWaitMove = false;
    }

    IEnumerator WaitComeBack(){
        IsWaitComeBack = true;
        yield return new WaitForSeconds(Random.Range(0.5f, 0.8f));
        // If IsWaitComeBack was cleared during the wait, the flip is skipped.
        if (!IsWaitComeBack) { yield break; }
        if (!eh.IsDead) {
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
       
        IsWaitComeBack = false;
    } 

    void OnDragonBall() {
        // The dragonball chase runs only when no ThemNgoc component was found and
        // IsChaseDragonBall is set.
        if(tn!=null || !IsChaseDragonBall) { return;  }

        // The target switches to the ball with both distances tightened to 0.2. Once the ball
        // object is destroyed, the player and the defaults are restored.
        if(Dragonball!=null && !IsDragonball) {
            Player = Dragonball.transform;
            DistancePlayerX = DistancePlayerY = 0.2f;
            IsDragonball = true;
        } else if(IsDragonball && Dragonball == null) {
            UnlockChaseDragonball();
        }

        // Library.Dragonball is rescanned only when its count differs from the last one seen.
        int totalDragonball = Library.Dragonball.Count;
        if (totalDragonball != DefTotalDragonBall ) {
            Dragonball = CheckDragonBall();
            DefTotalDragonBall = totalDragonball;
        } else {
            return;
        }
    }

    GameObject CheckDragonBall() {
        // One of the non-null balls inside the inset zone is picked at random, and null is
        // returned if there are none.
        List<GameObject> myPoints = new List<GameObject>();
        foreach (GameObject orb in Library.Dragonball) {
            if (orb != null) {
                Transform point = orb.transform;
                if (point.position.x > Trai.position.x + FixPointX && point.position.x < Phai.position.x - FixPointX && point.position.y > Duoi.position.y + FixPointY && point.position.y < Tren.position.y - FixPointY) {
                    myPoints.Add(orb);
                }
            }
        }

        if(myPoints.Count == 0) {
            return null;
        }

        return myPoints[Random.Range(0, myPoints.Count)];
    }

    public void UnlockChaseDragonball() {
        Player = DefPlayer;
        DistancePlayerX = DefDistancePlayerX;
        DistancePlayerY = DefDistancePlayerY;
        IsDragonball = false;
    }

    void OnDisable() {
        if (eh.IsDead) {
            Destroy(gameObject);
        }

        // Disabling clears attack numbers, effect clones, coroutines and their pending flags so
        // the enemy restarts clean. A dead enemy is destroyed.
        ed.CurrentAttack  = ed.CurrentDefAttack = 0;
        ea.DestroyEffectClones();
        StopAllCoroutines();
        IsWaitMove = IsWaitAttackDefault = IsWaitUsedSkill = IsPauseRgb = IsWaitComeBack = false;
        eh.IsKnock = true;

        // A FreezeAll left by a pause or an attack is replaced with LockY, and an animator speed
        // of 0 from a pause is restored.
        if(rgb.constraints ==  RigidbodyConstraints2D.FreezeAll) {
            rgb.constraints = LockY;
        }

        if(anim.speed == 0) {
            anim.speed = 1;
        }
    }

    void OnEnable() {
        // anim is still unset if the object is enabled before Start runs.
        if(anim != null) {
            anim.SetInteger("Attacks", 0);
        }
    }
}
