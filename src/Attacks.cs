/*
 * Runs the special attacks of a 2D fighter character, picking a scripted sequence from the
 * `character` field and `ctl.CurrentAttack`. Start caches references to components on this object,
 * to the main camera, to a tagged flash light and to a named sound manager. `InstanceEffects` and
 * the `Actions` coroutine then spawn named effect prefabs through `Instances`, play sounds, shake
 * or zoom the camera and set health-manager flags. Most sequences hand control back with
 * `ctl.EndAttacks()`. Timing works by polling every 0.01 s, either until the animator's speed
 * reads 0 or until a spawned effect has destroyed itself. `StopActions` halts the running sequence
 * and `ClearObjs` destroys anything registered in `objs`.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects Controller, Rigidbody2D, Animator and HealthManager on the same GameObject, because
/// `SetReferences` looks them up with plain `GetComponent` on this object only.
/// </summary>
public class Attacks : MonoBehaviour
{
    /// <summary>
    /// Supplies `CurrentAttack`, which selects each branch below, and receives `EndAttacks`,
    /// `LockRgb`/`UnLockRgb` and the jump flags when a sequence finishes.
    /// </summary>
    Controller ctl;
    /// <summary>
    /// Only the BaseGoku/SsjGoku attack 4 writes to this body's velocity, for the upward dash and
    /// the mid-air hover.
    /// </summary>
    Rigidbody2D rgb;
    /// <summary>
    /// Its `speed` drives playback and also serves as a signal: most wait loops in `_Actions`
    /// resume only when it reads exactly 0.
    /// </summary>
    Animator anim;
    /// <summary>
    /// The main camera's own component, used to shake, zoom (sizes 3 and 5), pin the view point and
    /// toggle smoothing.
    /// </summary>
    MainCamera mc;
    /// <summary>
    /// Sequences set `BreakKnock` and `OnLockHealth` here. The Gogeta attack 5 also reads `IsDead`
    /// to cut its volley short.
    /// </summary>
    HealthManager hm;
    SoundManager sm;
    /// <summary>
    /// Looked up by tag; only the `OnFlashLight` coroutine uses it.
    /// </summary>
    FlashLight fl;

    #region Thuộc tính khác
    /// <summary>
    /// Handle of the last coroutine started by `Actions`. Calling `Actions` again overwrites it, so
    /// `StopActions` can then halt only the newest run.
    /// </summary>
    Coroutine __Actions;
    /// <summary>
    /// Selects the case in both switches. A character with no case, or an attack number with no
    /// branch, makes `InstanceEffects` do nothing and makes `_Actions` finish at once without
    /// calling `EndAttacks`.
    /// </summary>
    public Characters character;
    /// <summary>
    /// Spawned objects that must not outlive an interrupted sequence. Only the Gogeta attack 5 adds
    /// to it, and it removes its entry again when it finishes normally.
    /// </summary>
    List<GameObject> objs = new List<GameObject>();
    #endregion

    /// <summary>
    /// All references are cached here, so `InstanceEffects` and `Actions` must not run before
    /// Start, or they dereference null fields.
    /// </summary>
    private void Start()
    {
        SetReferences();
    }

    /// <summary>
    /// `FindWithTag` and `Find` return null when no object matches, and calling `GetComponent` on
    /// that null throws. A scene without a "FlashLight"-tagged object or a "Sound Manager" object
    /// therefore fails at Start.
    /// </summary>
    private void SetReferences()
    {
        ctl = GetComponent<Controller>();
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        mc = Camera.main.GetComponent<MainCamera>();
        hm = GetComponent<HealthManager>();
        fl = GameObject.FindWithTag("FlashLight").GetComponent<FlashLight>();
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
    }

    #region Tạo Effect và Âm thanh
    /// <summary>
    /// Handles the effect for attack 3 of the Goku forms and Trunks, which needs no timing and so
    /// runs outside the coroutine. Other attacks and characters fall through with no effect.
    /// </summary>
    public void InstanceEffects()
    {
        switch (character)
        {
            case Characters.BaseGoku:
            case Characters.SsjGoku:
                // The three branches differ only in the effect's local offset, which matches each
                // character's sprite.
                if (ctl.CurrentAttack == 3)
                {
                    sm.PlaySound(7, 2);
                    // The sound, knock flag and camera shake of 0.2/0.3 are the same for every
                    // character in this switch.
                    hm.BreakKnock = true;
                    mc.ShakeCamera(0.2f, 0.3f);
                    // The offset is local to this transform, so (-3.93, -0.08) puts the effect
                    // 3.93 units along the character's negative local x, mirrored if the parent is
                    // flipped.
                    Instances(new Vector2(-3.93f, -0.08f), "Effect xanh skill");
                }
                break;
            case Characters.Trunks:
                if (ctl.CurrentAttack == 3)
                {
                    sm.PlaySound(7, 2);
                    hm.BreakKnock = true;
                    mc.ShakeCamera(0.2f, 0.3f);
                    Instances(new Vector2(-4.35f, -0.15f), "Effect xanh skill");
                }
                break;
            case Characters.SsjgGoku:
            case Characters.SsjbGoku:
                if (ctl.CurrentAttack == 3)
                {
                    sm.PlaySound(7, 2);
                    hm.BreakKnock = true;
                    mc.ShakeCamera(0.2f, 0.3f);
                    Instances(new Vector2(-4.14f, -0.18f), "Effect xanh skill");
                }
                break;
        }
    }

    /// <summary>
    /// Spawns the named prefab from `Effects.Instance` as a child of this character and returns it
    /// so callers can wait on it, detach it or destroy it. Parenting makes the effect follow and
    /// face the same way as the character unless the caller detaches it afterwards.
    /// </summary>
    GameObject Instances(Vector2 point, string name, Vector3 New_rotation = new Vector3())
    {
        // Created at the character's world position with world-identity rotation; the real
        // position is set after parenting.
        GameObject Clone = Instantiate(Effects.Instance.GetEffectByName(name), transform.position, Quaternion.identity) as GameObject;
        // `SetParent` with its default keeps world position, rotation and scale, so Unity
        // recomputes the local values against the parent.
        Clone.transform.SetParent(transform);
        // If the parent has a negative x scale, keeping world scale would leave a negative local
        // x. Forcing it positive makes the clone inherit the parent's facing instead of cancelling
        // it, so a flipped character gets a flipped effect.
        Clone.transform.localScale = new Vector3(Mathf.Abs(Clone.transform.localScale.x), Clone.transform.localScale.y, Clone.transform.localScale.z);
        // Applied after parenting, so `point` is an offset in the character's local space, scaled
        // and mirrored by it.
        Clone.transform.localPosition = point;
        // The zero vector is the "no rotation" default, so an explicit rotation of (0,0,0) cannot
        // be requested; the clone then keeps the world-identity rotation from `Instantiate`.
        if(New_rotation != Vector3.zero)
        {
            Clone.transform.localRotation = Quaternion.Euler(New_rotation);
        }
        return Clone;
    }

    /// <summary>
    /// Destroys every still-existing object registered in `objs` and empties the list. It is meant
    /// for cleanup when a sequence is interrupted before it destroys its own objects.
    /// </summary>
    public void ClearObjs()
    {
        // An empty list needs neither iteration nor `Clear`.
        if(objs.Count == 0)
        {
            return;
        }

        foreach (var item in objs)
        {
            // Unity's overloaded null check is also true for objects that were already destroyed,
            // so objects removed elsewhere are skipped rather than destroyed twice.
            if(item != null)
            {
                Destroy(item);
            }
        }
        // Clearing after the loop avoids modifying the list while `foreach` enumerates it.
        objs.Clear();
    }
    #endregion

    #region Tạo vùng main (create vùng chuẩn)
    /// <summary>
    /// Starts the timed part of the current attack and keeps the handle so `StopActions` can cancel
    /// it. Side coroutines started inside, such as `OnFlashLight`, are not covered by this handle.
    /// </summary>
    public void Actions()
    {
        __Actions = StartCoroutine(_Actions());
    }

    /// <summary>
    /// Stops only the sequence coroutine; it neither clears `__Actions` nor undoes state set so
    /// far. A sequence stopped midway therefore leaves whatever it had set (`Time.timeScale` 0.5,
    /// `Library.IsPause`, `OnLockHealth`, camera lock) until other code resets it.
    /// </summary>
    public void StopActions()
    {
        if(__Actions != null)
        {
            StopCoroutine(__Actions);
        }
    }
    #endregion

    #region Hoạt động của Attacks
    /// <summary>
    /// Timed script for attacks 3 to 5, chosen by `character` and then `ctl.CurrentAttack`. Each
    /// branch waits on either the animator speed dropping to 0 or a spawned effect destroying
    /// itself, then restores the flags it changed, in order, and calls `ctl.EndAttacks()` (SsjGohan
    /// attack 3 uses a fixed wait instead). Every wait is a `WaitForSeconds` and so is scaled by
    /// `Time.timeScale`.
    /// </summary>
    System.Collections.IEnumerator _Actions()
    {
        switch (character)
        {
            case Characters.BaseGoku:
            case Characters.SsjGoku:
                // Attack 4 of these forms is an upward dash followed by a five-shot volley fired
                // while hovering.
                if (ctl.CurrentAttack == 4)
                {
                    hm.BreakKnock = true;
                    // Freezes the pose during the dash; speed 1 is restored once the dash ends.
                    SetSpeedAnimator(0);
                    // The body is unlocked so the velocity set below can move it, and the camera
                    // point is fixed so the view stays still while the character rises.
                    ctl.UnLockRgb();
                    mc.LockCameraPoint();
                    int CountTime = 0;
                    // Sets an upward velocity of 18 on each step and stops after the 10th
                    // assignment, so the rise lasts nine yields of at least 0.01 s each. In
                    // practice each yield is about one frame, so the rise takes roughly nine
                    // frames.
                    while (true)
                    {
                        rgb.velocity = new Vector2(0, 18);
                        CountTime++;

                        if (CountTime >= 10)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    // Locks the body again so it hovers where the dash ended.
                    ctl.LockRgb();
                    CountTime = 0;
                    SetSpeedAnimator(1);
                    // Nothing in this method sets the speed to 0 while this loop runs, so it ends
                    // only when other code does, for example through the public
                    // `SetSpeedAnimator`. Without such a call the sequence never continues.
                    while (true)
                    {
                        if (anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    int CountTimeOut = 0;
                    // Five shots. Velocity is zeroed on each pass so the body stays in place while
                    // firing.
                    for (var i = 0; i < 5; i++)
                    {
                        rgb.velocity = Vector2.zero;
                        CountTimeOut = 0;
                        // Waits for the animator to freeze again, but gives up after 49 yields
                        // because `CountTimeOut` reaches 50 before the check. On the first pass
                        // the speed is still 0 from the wait above, so the first shot fires at
                        // once.
                        while (true)
                        {
                            CountTimeOut++;
                            if (CountTimeOut >= 50)
                            {
                                break;
                            }

                            if (anim.speed == 0)
                            {
                                break;
                            }

                            yield return new WaitForSeconds(0.01f);
                        }
                        // Shots alternate between two muzzle positions and angles: passes 0, 2 and
                        // 4 use the first pair (-41.968°) and passes 1 and 3 the second
                        // (-45.554°), giving three and two shots.
                        if (i % 2 == 0)
                        {
                            Instances(new Vector2(0.37f, 0.02989417f), "Tia dan", new Vector3(0, 0, -41.968f));
                            GameObject TempClone = Instances(new Vector2(1.039166f, -0.5876458f), "Dan", new Vector3(0, 0, -41.968f));
                            // The "Dan" clone is detached so it flies on its own instead of moving
                            // with the character; the "Tia dan" clone stays attached.
                            TempClone.transform.SetParent(null);
                        }
                        else
                        {
                            Instances(new Vector2(-0.15f, -0.1f), "Tia dan", new Vector3(0, 0, -45.554f));
                            GameObject TempClone = Instances(new Vector2(0.4802132f, -0.7582157f), "Dan", new Vector3(0, 0, -45.554f));
                            TempClone.transform.SetParent(null);
                        }
                        sm.PlaySound(8, 2);
                        // After each shot, 0.12 s pass and then the animator is set running, so
                        // the next pass can wait for it to freeze again.
                        yield return new WaitForSeconds(0.12f);
                        SetSpeedAnimator(1);
                    }
                    // Hands back a falling state: camera released, jump flags set, body unlocked
                    // and the "Jump down" animation forced, so the character drops from the hover
                    // height.
                    yield return new WaitForSeconds(0.15f);
                    mc.UnlockCameraPoint();
                    ctl.IsJump = true;
                    ctl.UnLockRgb();
                    ctl.EndAttacks();
                    ctl.IsRealGround = false;
                    anim.Play("Jump down");
                }

                else if (ctl.CurrentAttack == 5)
                {
                    // Attack 5 is the cutscene-style ultimate. The game is paused through
                    // `Library.IsPause`, health is locked and the view is dimmed and zoomed while
                    // a charge effect plays at half time scale. Then comes the beam phase, and the
                    // setup is undone in reverse order.
                    sm.PlaySound(10, 4);
                    sm.PlaySound(13, 3);
                    Library.IsPause = true;
                    hm.OnLockHealth = true;
                    hm.BreakKnock = true;
                    // Camera smoothing is turned off so the lock and zoom apply immediately; it is
                    // turned back on only at the end.
                    mc.UsedSmooth(false);
                    GameObject blackClone = Instances(Vector2.zero, "Black");
                    // The overlay prefab's canvas is given the main camera as its `worldCamera`,
                    // so it renders relative to that camera. The same is done for every canvas
                    // effect below.
                    blackClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    mc.LockCameraPoint(transform.position);
                    // Zooms to size 3 for the charge and back to 5 once it ends.
                    mc.SetSizeCamera(3f);
                    GameObject TensionClone = Instances(Vector2.zero, "Tension Line");
                    TensionClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    GameObject XanhxoayClone = Instances(new Vector2(-0.697f, 0.137f), "Xanh xoay");
                    // Halves game time. The 0.01 s waits in the next loop then take at least 0.02
                    // s of real time, and the charge effect plays at half speed.
                    Time.timeScale = 0.5f;
                    // Ends once "Xanh xoay" has destroyed itself; the destroyed object then
                    // compares equal to null.
                    while (true)
                    {
                        if (XanhxoayClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    // Time scale and pause are restored before the beam, so the beam phase runs at
                    // normal speed.
                    Time.timeScale = 1f;
                    Library.IsPause = false;
                    mc.SetSizeCamera(5f);
                    // A shake length of 99 is far longer than the beam, so the shake is ended
                    // explicitly with `EndShakeAnimation` once the beam object is gone.
                    mc.ShakeCamera(0.15f, 99f);
                    Destroy(TensionClone);
                    mc.UnlockCameraPoint();
                    sm.PlaySound(11, 4);
                    sm.PlaySound(12, 3);
                    GameObject Hieuungnhanh = Instances(Vector2.zero, "Hieu ung nhanh");
                    Hieuungnhanh.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    // The beam is offset 18.7 units ahead of the character; the "Tia sang xanh to"
                    // glow at 1.03 is not waited on.
                    GameObject xanhkillClone = Instances(new Vector2(18.7f, 0), "Xanh kill 2");
                    Instances(new Vector2(1.03f, -0.13f), "Tia sang xanh to");
                    while (true)
                    {
                        if (xanhkillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    // Restored only after the beam has destroyed itself, so the character cannot
                    // take damage for the whole beam.
                    hm.OnLockHealth = false;
                    mc.UsedSmooth(true);
                    mc.EndShakeAnimation();
                    Destroy(Hieuungnhanh);
                    Destroy(blackClone);
                    ctl.EndAttacks();
                }
                break;
            case Characters.Trunks:
                // Trunks attack 4 freezes the pose during a 0.3 s flash, resumes the animator,
                // waits for it to freeze again, then fires "Vang skill 2" 19.09 units ahead and
                // waits for it to finish.
                if (ctl.CurrentAttack == 4)
                {
                    hm.BreakKnock = true;
                    SetSpeedAnimator(0);
                    sm.PlaySound(23, 2);
                    mc.ShakeCamera(0.1f, 1f);
                    GameObject TiasangtrangClone = Instances(new Vector2(0.03f, 0.53f), "Tia sang trang");
                    // Here the flash clone is destroyed by this method after the wait, not by
                    // itself.
                    yield return new WaitForSeconds(0.3f);
                    Destroy(TiasangtrangClone);
                    SetSpeedAnimator(1);
                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.ShakeCamera(0.2f, 0.4f);
                    GameObject Vangskill2Clone = Instances(new Vector2(19.09f, -0.02f), "Vang skill 2");
                    SetSpeedAnimator(1);
                    while (true)
                    {
                        if(Vangskill2Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    // Unlike the ultimates, this branch clears `BreakKnock` before ending.
                    hm.BreakKnock = false;
                    ctl.EndAttacks();
                }
                else if (ctl.CurrentAttack == 5)
                {
                    // Same ultimate frame as the Goku version, but the animator is frozen for the
                    // charge and resumed afterwards. It then has to freeze again before the beam
                    // spawns.
                    SetSpeedAnimator(0);
                    sm.PlaySound(10, 3);
                    Library.IsPause = true;
                    hm.OnLockHealth = true;
                    hm.BreakKnock = true;
                    mc.UsedSmooth(false);
                    GameObject blackClone = Instances(Vector2.zero, "Black");
                    blackClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    mc.LockCameraPoint(transform.position);
                    mc.SetSizeCamera(3f);
                    GameObject TensionClone = Instances(Vector2.zero, "Tension Line");
                    TensionClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    Time.timeScale = 0.5f;
                    GameObject trontim2Clone = Instances(new Vector2(-0.344f, 0.122f), "Tron tim 2");
                    while (true)
                    {
                        if (trontim2Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    Destroy(TensionClone);
                    mc.UnlockCameraPoint();
                    Time.timeScale = 1f;
                    SetSpeedAnimator(1);
                    mc.SetSizeCamera(5f);
                    GameObject Hieuungnhanh = Instances(Vector2.zero, "Hieu ung nhanh");
                    Hieuungnhanh.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    // Pause is lifted before the last animator wait, so the character's wind-up
                    // runs in normal game time.
                    Library.IsPause = false;
                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    sm.PlaySound(11, 4);
                    mc.ShakeCamera(0.2f, 99f);
                    // This beam sits 29.59 units ahead, further than the 18.7 used by the other
                    // ultimates.
                    GameObject Tiaxanhskill4Clone = Instances(new Vector2(29.59f, 0.04f), "Tia xanh skill 4");
                    while (true)
                    {
                        if (Tiaxanhskill4Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.OnLockHealth = false;
                    mc.UsedSmooth(true);
                    mc.EndShakeAnimation();
                    Destroy(Hieuungnhanh);
                    Destroy(blackClone);
                    ctl.EndAttacks();
                }
                break;
            case Characters.SsjTrunks:
                // SsjTrunks attack 3 shows the "KI" and "KI1" children for a 0.3 s frozen wind-up,
                // then again while "Vang skill 3" plays. Both are hidden at the end.
                if (ctl.CurrentAttack == 3)
                {
                    hm.BreakKnock = true;
                    SetSpeedAnimator(0);
                    mc.ShakeCamera(0.1f, 1f);
                    // `StopSound(2)` at the end of this branch is passed 2, the same value as this
                    // call's second argument.
                    sm.PlaySound(14, 2, true, true);
                    // `FindChild` returns null when the child does not exist, and `.gameObject`
                    // would then throw. Both children must be present under this transform.
                    GameObject KI = transform.FindChild("KI").gameObject;
                    GameObject KI1 = transform.FindChild("KI1").gameObject;
                    KI.SetActive(true);
                    KI1.SetActive(true);
                    yield return new WaitForSeconds(0.3f);
                    KI.SetActive(false);
                    KI1.SetActive(false);
                    SetSpeedAnimator(1);
                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    // The animator is set running again after the freeze so the attack animation
                    // continues while the effect plays.
                    SetSpeedAnimator(1);
                    mc.ShakeCamera(0.2f, 0.5f);
                    KI.SetActive(true);
                    KI1.SetActive(true);
                    GameObject Vangskill3Clone = Instances(new Vector2(0.26f, -0.07f), "Vang skill 3");
                    sm.PlaySound(7, 3);
                    while (true)
                    {
                        if (Vangskill3Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    sm.StopSound(2);
                    KI.SetActive(false);
                    KI1.SetActive(false);
                    hm.BreakKnock = false;
                    ctl.EndAttacks();
                }
                else if (ctl.CurrentAttack == 4)
                {
                    // The 0.2 s frozen pause comes before the animator resumes and then must
                    // freeze again before "Tim skill" spawns 2.05 units behind the character.
                    hm.BreakKnock = true;
                    SetSpeedAnimator(0);
                    sm.PlaySound(24, 2);
                    yield return new WaitForSeconds(0.2f);
                    SetSpeedAnimator(1);
                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    SetSpeedAnimator(1);
                    mc.ShakeCamera(0.15f, 3f);
                    GameObject TimskillClone = Instances(new Vector2(-2.05f, 0.22f), "Tim skill");
                    sm.PlaySound(11, 3);
                    while (true)
                    {
                        if (TimskillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    // The shake of 3 s is cut off once "Tim skill" has destroyed itself.
                    mc.EndShakeAnimation();
                    hm.BreakKnock = false;
                    ctl.EndAttacks();
                }
                else if (ctl.CurrentAttack == 5)
                {
                    // The SsjTrunks ultimate has no charge effect to wait on. It freezes for 0.15
                    // s, plays at 0.85 speed until the animator is frozen again, then holds the
                    // "KI" glow for 0.7 s before the beam.
                    SetSpeedAnimator(0);
                    Library.IsPause = true;
                    hm.OnLockHealth = true;
                    hm.BreakKnock = true;
                    sm.PlaySound(29, 3);
                    mc.UsedSmooth(false);
                    GameObject blackClone = Instances(Vector2.zero, "Black");
                    blackClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    mc.LockCameraPoint(transform.position);
                    mc.SetSizeCamera(3f);
                    yield return new WaitForSeconds(0.15f);
                    // Speed 0.85 slows the wind-up to 85 % of normal; the loop below still waits
                    // for an exact 0.
                    SetSpeedAnimator(0.85f);
                    while (true)
                    {
                        if (anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.ShakeCamera(0.15f, 3f);
                    GameObject TensionClone = Instances(Vector2.zero, "Tension Line");
                    TensionClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    GameObject KI = transform.FindChild("KI").gameObject;
                    KI.SetActive(true);
                    sm.PlaySound(14, 2, true, true);
                    // A fixed 0.7 s hold replaces the charge-object wait used by the other
                    // ultimates; timescale is still 1 here.
                    yield return new WaitForSeconds(0.7f);
                    Destroy(TensionClone);
                    mc.SetSizeCamera(5f);
                    mc.UnlockCameraPoint();
                    SetSpeedAnimator(1);
                    Library.IsPause = false;
                    sm.PlaySound(26, 0);
                    sm.PlaySound(27, 4);
                    GameObject Hieuungnhanh = Instances(Vector2.zero, "Hieu ung nhanh");
                    Hieuungnhanh.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    while (true)
                    {
                        if (anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    sm.PlaySound(11, 2);
                    SetSpeedAnimator(1);
                    mc.ShakeCamera(0.2f, 2f);

                    GameObject XanhcongSkillClone = Instances(new Vector2(-0.83f, 0.82f), "Xanh cong skill");
                    // The beam is detached so it stays where it was fired.
                    XanhcongSkillClone.transform.SetParent(null);
                    // Eight flashes 0.08 s apart take about 0.64 s, roughly inside the 0.7 s wait
                    // that follows. This coroutine is separate from `__Actions`, so `StopActions`
                    // does not stop it.
                    StartCoroutine(OnFlashLight(8, 0.08f));
                    yield return new WaitForSeconds(0.7f);
                    KI.SetActive(false);
                    hm.OnLockHealth = false;
                    mc.UsedSmooth(true);
                    mc.EndShakeAnimation();
                    Destroy(Hieuungnhanh);
                    Destroy(blackClone);
                    ctl.EndAttacks();
                }
                break;
            case Characters.Gohan:
                // Gohan attack 3 fires "Gohan Skill" at (1.435, -0.207), waits until it destroys
                // itself, then clears `BreakKnock` and ends.
                if(ctl.CurrentAttack == 3)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(16, 2);
                    mc.ShakeCamera(0.1f, 0.5f);
                    GameObject GohanSKillClone = Instances(new Vector2(1.435f, -0.207f), "Gohan Skill");
                    while (true)
                    {
                        if (GohanSKillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.BreakKnock = false;
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 4)
                {
                    // Same as the Trunks beam attack without the wind-up: shake, spawn 18.76 units
                    // ahead, wait for self-destruction.
                    hm.BreakKnock = true;
                    sm.PlaySound(7, 2);
                    mc.ShakeCamera(0.15f, 0.6f);
                    GameObject VangSkill2Clone = Instances(new Vector2(18.76f, -0.1f), "Vang skill 2");
                    while (true)
                    {
                        if (VangSkill2Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.BreakKnock = false;
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 5)
                {
                    // Gohan's ultimate follows the Goku one, with one extra wait for the animator
                    // to freeze after the charge. The beam therefore fires on the character's
                    // animation cue rather than right after "Xanh xoay" ends.
                    sm.PlaySound(10, 4);
                    Library.IsPause = true;
                    hm.OnLockHealth = true;
                    hm.BreakKnock = true;
                    mc.UsedSmooth(false);
                    GameObject blackClone = Instances(Vector2.zero, "Black");
                    blackClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    mc.LockCameraPoint(transform.position);
                    mc.SetSizeCamera(3f);
                    GameObject TensionClone = Instances(Vector2.zero, "Tension Line");
                    TensionClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    GameObject XanhxoayClone = Instances(new Vector2(-0.19f, -0.2f), "Xanh xoay");
                    Time.timeScale = 0.5f;
                    while (true)
                    {
                        if (XanhxoayClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    Time.timeScale = 1f;
                    Library.IsPause = false;
                    mc.SetSizeCamera(5f);
                    mc.ShakeCamera(0.15f, 99f);
                    Destroy(TensionClone);
                    mc.UnlockCameraPoint();
                    sm.PlaySound(11, 4);
                    GameObject Hieuungnhanh = Instances(Vector2.zero, "Hieu ung nhanh");
                    Hieuungnhanh.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    GameObject xanhkillClone = Instances(new Vector2(18.7f, -0.07f), "Xanh kill 2");
                    Instances(new Vector2(1.03f, -0.19f), "Tia sang xanh to");
                    while (true)
                    {
                        if (xanhkillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.OnLockHealth = false;
                    mc.UsedSmooth(true);
                    mc.EndShakeAnimation();
                    Destroy(Hieuungnhanh);
                    Destroy(blackClone);
                    ctl.EndAttacks();
                }
                break;
            case Characters.SsjGohan:
                // Fires three detached "Dan" shots from the same point 0.08 s apart. The attack
                // then ends after a fixed total of about 0.24 s instead of waiting on any object.
                if (ctl.CurrentAttack == 3)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(30, 2);
                    for (var i = 0; i < 3; i++)
                    {
                        GameObject DanClone = Instances(new Vector2(1.145f, -0.012f), "Dan");
                        DanClone.transform.SetParent(null);
                        yield return new WaitForSeconds(0.08f);
                    }
                    hm.BreakKnock = false;
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 4)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(7, 2);
                    mc.ShakeCamera(0.15f, 0.6f);
                    GameObject VangSkill2Clone = Instances(new Vector2(18.76f, -0.1f), "Vang skill 2");
                    while (true)
                    {
                        if (VangSkill2Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.BreakKnock = false;
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 5)
                {
                    // Same ultimate frame as Gohan's, using the "Tron vang" charge and the "Vang
                    // skill to" beam.
                    sm.PlaySound(10, 4);
                    Library.IsPause = true;
                    hm.OnLockHealth = true;
                    hm.BreakKnock = true;
                    mc.UsedSmooth(false);
                    GameObject blackClone = Instances(Vector2.zero, "Black");
                    blackClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    mc.LockCameraPoint(transform.position);
                    mc.SetSizeCamera(3f);
                    GameObject TensionClone = Instances(Vector2.zero, "Tension Line");
                    TensionClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    GameObject TronvangClone = Instances(new Vector2(-0.586f, -0.2f), "Tron vang");
                    Time.timeScale = 0.5f;
                    while (true)
                    {
                        if (TronvangClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    Time.timeScale = 1f;
                    Library.IsPause = false;
                    mc.SetSizeCamera(5f);
                    mc.ShakeCamera(0.15f, 99f);
                    Destroy(TensionClone);
                    mc.UnlockCameraPoint();
                    sm.PlaySound(11, 4);
                    GameObject Hieuungnhanh = Instances(Vector2.zero, "Hieu ung nhanh");
                    Hieuungnhanh.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    while (true)
                    {
                        if (anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    GameObject VangskilltoClone = Instances(new Vector2(18.7f, -0.07f), "Vang skill to");
                    Instances(new Vector2(1.03f, -0.19f), "Tia sang vang to");
                    while (true)
                    {
                        if (VangskilltoClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.OnLockHealth = false;
                    mc.UsedSmooth(true);
                    mc.EndShakeAnimation();
                    Destroy(Hieuungnhanh);
                    Destroy(blackClone);
                    ctl.EndAttacks();
                }
                break;
            case Characters.SsjVegeta:
            case Characters.SsjbVegeta:
                // Vegeta attacks 3 and 4 wait on the effect object with `!clone`, Unity's implicit
                // bool, which is false once the object is destroyed. This matches the `== null`
                // checks elsewhere.
                if (ctl.CurrentAttack == 3)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(31, 2);
                    mc.ShakeCamera(0.15f, 99f);
                    GameObject XanhvuadaiClone = Instances(new Vector2(0.1f, -0.08f), "Xanh vua dai");
                    while (true)
                    {
                        if (!XanhvuadaiClone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.EndShakeAnimation();
                    ctl.EndAttacks();
                }
                else if (ctl.CurrentAttack == 4)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(11, 3);
                    mc.ShakeCamera(0.15f, 99f);
                    GameObject TimskillClone = Instances(new Vector2(-1.88f, 0.11f), "Tim skill");
                    // Resets the local scale to (1,1,1) after `Instances` has set it, replacing
                    // the prefab's own scale while keeping the parent's facing.
                    TimskillClone.transform.localScale = Vector3.one;
                    while (true)
                    {
                        if (!TimskillClone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.EndShakeAnimation();
                    ctl.EndAttacks();
                }
                else if (ctl.CurrentAttack == 5)
                {
                    hm.BreakKnock = true;
                    mc.ShakeCamera(0.15f, 99f);
                    // Attack 5 plays the "Tron xanh to Fx" charge, then spawns "Tron xanh to" at
                    // the same point. It detaches that object so it travels on its own, and ends
                    // 0.1 s later without waiting for it.
                    GameObject TronxanhtoFxClone = Instances(new Vector2(1.928f, 0.129f), "Tron xanh to Fx");
                    while (true)
                    {
                        if (!TronxanhtoFxClone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    GameObject TronxanhtoClone = Instances(new Vector2(1.928f, 0.129f), "Tron xanh to");
                    TronxanhtoClone.transform.SetParent(null);
                    mc.EndShakeAnimation();
                    yield return new WaitForSeconds(0.1f);
                    ctl.EndAttacks();
                }
                break;
            case Characters.Bardock:
            case Characters.SsjBardock:
                // Bardock's attacks 3 and 4 match Vegeta's with different effects and offsets; the
                // ultimate waits for the animator to freeze before the charge starts.
                if (ctl.CurrentAttack == 3)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(31, 2);
                    mc.ShakeCamera(0.15f, 99f);
                    GameObject VangvuadaiClone = Instances(new Vector2(0.23f, -0.1f), "Vang vua dai");
                    while (true)
                    {
                        if (!VangvuadaiClone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.EndShakeAnimation();
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 4)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(7, 2);
                    mc.ShakeCamera(0.15f, 99f);
                    GameObject Vangskill3Clone = Instances(new Vector2(0.385f, -0.08f), "Vang skill 3");
                    while (true)
                    {
                        if (!Vangskill3Clone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.EndShakeAnimation();
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 5)
                {
                    sm.PlaySound(10, 4);
                    Library.IsPause = true;
                    hm.OnLockHealth = true;
                    hm.BreakKnock = true;
                    mc.UsedSmooth(false);
                    GameObject blackClone = Instances(Vector2.zero, "Black");
                    blackClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    mc.LockCameraPoint(transform.position);
                    mc.SetSizeCamera(3f);
                    GameObject TensionClone = Instances(Vector2.zero, "Tension Line");
                    TensionClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();

                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }

                    GameObject XanhxoayClone = Instances(new Vector2(-0.367f, -0.226f), "Xanh xoay");
                    Time.timeScale = 0.5f;
                    while (true)
                    {
                        if (XanhxoayClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    Time.timeScale = 1f;
                    Library.IsPause = false;
                    mc.SetSizeCamera(5f);
                    mc.ShakeCamera(0.15f, 99f);
                    Destroy(TensionClone);
                    mc.UnlockCameraPoint();
                    sm.PlaySound(11, 4);
                    GameObject Hieuungnhanh = Instances(Vector2.zero, "Hieu ung nhanh");
                    Hieuungnhanh.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    GameObject xanhkillClone = Instances(new Vector2(18.78f, -0.12f), "Xanh kill 2");
                    Instances(new Vector2(1.15f, -0.23f), "Tia sang xanh to");
                    while (true)
                    {
                        if (xanhkillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.OnLockHealth = false;
                    mc.UsedSmooth(true);
                    mc.EndShakeAnimation();
                    Destroy(Hieuungnhanh);
                    Destroy(blackClone);
                    ctl.EndAttacks();
                }
                break;
            case Characters.SsjgGoku:
            case Characters.SsjbGoku:
                // For these two forms the effect name is the only difference: SsjgGoku gets "Vang
                // vua dai" and SsjbGoku "Xanh vua dai", both at the character's origin.
                if (ctl.CurrentAttack == 4)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(31, 2);
                    mc.ShakeCamera(0.15f, 99f);
                    string effectName = "Xanh vua dai";
                    if (character == Characters.SsjgGoku)
                    {
                        effectName = "Vang vua dai";
                    }
                    GameObject vuadaiClone = Instances(Vector2.zero, effectName);
                    while (true)
                    {
                        if (!vuadaiClone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.EndShakeAnimation();
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 5)
                {
                    // The sounds start only after the animator has frozen, unlike the Goku
                    // ultimate, which plays them at the very start.
                    Library.IsPause = true;
                    hm.OnLockHealth = true;
                    hm.BreakKnock = true;
                    mc.UsedSmooth(false);
                    GameObject blackClone = Instances(Vector2.zero, "Black");
                    blackClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    mc.LockCameraPoint(transform.position);
                    mc.SetSizeCamera(3f);
                    GameObject TensionClone = Instances(Vector2.zero, "Tension Line");
                    TensionClone.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();

                    while (true)
                    {
                        if(anim.speed == 0)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }

                    sm.PlaySound(10, 4);
                    sm.PlaySound(13, 3);

                    // SsjbGoku uses (-0.269, -0.289) and SsjgGoku (-0.672, 0.079) for the charge
                    // effect.
                    Vector2 PosXanhxoay = new Vector2(-0.269f, -0.289f);
                    if (character == Characters.SsjgGoku)
                    {
                        PosXanhxoay = new Vector2(-0.672f, 0.079f);
                    }
                    GameObject XanhxoayClone = Instances(PosXanhxoay, "Xanh xoay");
                    Time.timeScale = 0.5f;
                    while (true)
                    {
                        if (XanhxoayClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    Time.timeScale = 1f;
                    Library.IsPause = false;
                    mc.SetSizeCamera(5f);
                    mc.ShakeCamera(0.15f, 99f);
                    Destroy(TensionClone);
                    mc.UnlockCameraPoint();
                    sm.PlaySound(11, 4);
                    sm.PlaySound(12, 3);
                    GameObject Hieuungnhanh = Instances(Vector2.zero, "Hieu ung nhanh");
                    Hieuungnhanh.GetComponent<Canvas>().worldCamera = mc.GetComponent<Camera>();
                    // The vector holds two y-offsets, not a point. Its x is the beam's y and its y
                    // is the glow's y, so SsjgGoku puts "Xanh kill 2" at (18.7, -0.15) and "Tia
                    // sang xanh to" at (1.03, -0.26).
                    Vector2 posYSkill = new Vector2(-0.07f, -0.21f);
                    if(character == Characters.SsjgGoku)
                    {
                        posYSkill = new Vector2(-0.15f, -0.26f);
                    }
                    GameObject xanhkillClone = Instances(new Vector2(18.7f, posYSkill.x), "Xanh kill 2");
                    Instances(new Vector2(1.03f, posYSkill.y), "Tia sang xanh to");
                    while (true)
                    {
                        if (xanhkillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    hm.OnLockHealth = false;
                    mc.UsedSmooth(true);
                    mc.EndShakeAnimation();
                    Destroy(Hieuungnhanh);
                    Destroy(blackClone);
                    ctl.EndAttacks();
                }
                break;
            case Characters.Ssj4Gogeta:
            case Characters.SsjGogeta:
                // A 0.2 s frozen pose comes first, then the beam. SsjGogeta gets "Vang vua dai"
                // and Ssj4Gogeta "Xanh vua dai".
                if (ctl.CurrentAttack == 3)
                {
                    hm.BreakKnock = true;
                    SetSpeedAnimator(0);
                    yield return new WaitForSeconds(0.2f);
                    SetSpeedAnimator(1);
                    sm.PlaySound(31, 2);
                    mc.ShakeCamera(0.15f, 99f);
                    string effectName = "Xanh vua dai";
                    if(character == Characters.SsjGogeta)
                    {
                        effectName = "Vang vua dai";
                    }
                    GameObject vuadaiClone = Instances(new Vector2(-0.064f, -0.148f), effectName);
                    while (true)
                    {
                        if (!vuadaiClone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.EndShakeAnimation();
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 4)
                {
                    hm.BreakKnock = true;
                    sm.PlaySound(7, 2);
                    mc.ShakeCamera(0.15f, 99f);
                    GameObject Vangskill3Clone = Instances(new Vector2(-0.04f, -0.08f), "Vang skill 3");
                    while (true)
                    {
                        if (!Vangskill3Clone)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    mc.EndShakeAnimation();
                    ctl.EndAttacks();
                }

                else if (ctl.CurrentAttack == 5)
                {
                    // Gogeta's attack 5 opens a "Gogeta hole" and fires up to five detached "Tron
                    // xanh to 2" orbs from it, 0.15 s apart. The whole attack lasts at most 0.1 +
                    // 5 × 0.15 = 0.85 s.
                    hm.BreakKnock = true;
                    GameObject gogetaHoleClone = Instances(new Vector2(0.96f, 0f), "Gogeta hole");
                    // Registered in `objs` so `ClearObjs` can remove the hole if this coroutine is
                    // stopped before it destroys it.
                    objs.Add(gogetaHoleClone);

                    yield return new WaitForSeconds(0.1f);

                    sm.PlaySound(32, 1);

                    for (var i = 0; i < 5; i++)
                    {
                        // Checked before each orb, so death stops further shots but still runs the
                        // cleanup and `EndAttacks` below.
                        if (hm.IsDead)
                        {
                            break;
                        }
                        GameObject tronxanhto2Clone = Instances(new Vector2(0.96f, 0f), "Tron xanh to 2");
                        tronxanhto2Clone.transform.SetParent(null);

                        yield return new WaitForSeconds(0.15f);
                    }
                    // Removed from `objs` before being destroyed, so a later `ClearObjs` does not
                    // revisit it.
                    objs.Remove(gogetaHoleClone);
                    Destroy(gogetaHoleClone);
                    ctl.EndAttacks();
                }
                break;
        }
    }

    /// <summary>
    /// Calls the flash light `Total` times, waiting `TimeCreate` scaled seconds after each call. A
    /// `Total` of 0 or less triggers nothing.
    /// </summary>
    System.Collections.IEnumerator OnFlashLight(int Total, float TimeCreate)
    {
        for (var i = 0; i < Total; i++)
        {
            fl.OnFlashLight();
            yield return new WaitForSeconds(TimeCreate);
        }
    }
    #endregion

    #region các hàm phụ khác
    /// <summary>
    /// Public so other code can freeze (0) or resume the animator. Setting 0 is what releases the
    /// `anim.speed == 0` wait loops in `_Actions`.
    /// </summary>
    public void SetSpeedAnimator(float speed)
    {
        anim.speed = speed;
    }
    #endregion
}
