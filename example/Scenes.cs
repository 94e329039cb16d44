// The host's part: builds the two scenes that the scripts look up, with the inspector values
// they read, and the prefabs they load from Resources. Clips are stood in for by the events the
// host attaches to the animators' states.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Tiled2Unity;

/// <summary>
/// Builds either scene from plain GameObjects, with the inspector values set in code. Prefabs are
/// registered under Resources paths, and animator events stand in for the clips. Object names and
/// parent paths are the ones that the scripts and Program.View look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build compares against MainScene and passes the chosen name on to Engine.Load.
    /// </summary>
    public const string MainScene = "Main Scene", LevelScene = "Level 1";

    /// <summary>The handler that a control's change event calls on its page, as the scene wires it.</summary>
    public static readonly Dictionary<GameObject, string> OnChanged = new Dictionary<GameObject, string>();

    /// <summary>A new scene: the engine, the registered prefabs and the level's shared state start anew.</summary>
    public static void Reset()
    {
        // Only BuildMain fills OnChanged, so after a reset the level scene has no change handlers.
        Engine.Reset();
        OnChanged.Clear();
        Resources.Clear();
        Library.Dragonball.Clear();
        Library.IsPause = false;
        Library.CoolDownFreeCoins = 0;
        // The effects volume starts again at the stored Library.SoundFx level.
        Library.SoundFxVolume = Library.SoundFx;
        // Layer numbers match the objects built here: Ground and Ceiling use layer 8, the LR
        // Points use layer 9, and Controller looks up its ground mask by the name "Ground".
        LayerMask.Define("Ground", 8);
        LayerMask.Define("LRPoint", 9);
    }

    /// <summary>
    /// Reset comes first, so nothing of the previous scene remains. Engine.Load gets the scene name
    /// only once every object exists.
    /// </summary>
    public static void Build(string scene)
    {
        Reset();
        if (scene == MainScene) BuildMain(); else BuildLevel();
        Engine.Load(scene);
    }

    /// <summary>
    /// Extra types go to the GameObject constructor, e.g. RectTransform for UI. The position is set
    /// after parenting, so it is local to the parent, or the world position when there is no
    /// parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The setter runs right after AddComponent, before the component is returned, so its values
    /// are in place when the caller gets it.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    /// <summary>An inspector value of a private [SerializeField] field.</summary>
    static void Set(object target, string field, object value)
    {
        // Non-public instance fields are included. A misspelled name makes GetField return null,
        // and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        return Add<Text>(Obj(name, parent, 0, 0, typeof(RectTransform)), t => t.text = text);
    }

    static Button UIButton(string name, GameObject parent)
    {
        var go = Obj(name, parent, 0, 0, typeof(RectTransform));
        Add<Image>(go);
        return Add<Button>(go);
    }

    /// <summary>
    /// Every event fires at time 0.5 in both the Open and the Close state.
    /// </summary>
    static Animator Page(GameObject go, params string[] events)
    {
        var anim = Add<Animator>(go);
        foreach (var state in new[] { "Open", "Close" })
            foreach (var e in events) anim.AddEvent(state, 0.5f, e);
        return anim;
    }

    /// <summary>
    /// The order matters: the first AudioSource is the looping music and the second is the click,
    /// as Program.View reads them by index.
    /// </summary>
    static void MainAudio(GameObject parent)
    {
        var go = Obj("Main Audio", parent);
        Add<AudioSource>(go, a => { a.clip = new AudioClip("Music"); a.loop = true; });
        Add<AudioSource>(go, a => a.clip = new AudioClip("Click"));
        Add<global::MainAudio>(go);
    }

    static void BuildMain()
    {
        var ui = Obj("UI", null, 0, 0, typeof(RectTransform));
        Add<UI>(ui);
        var buttons = Obj("Buttons", ui, 0, 0, typeof(RectTransform));
        Add<Buttons>(buttons);
        // "Gb" is the button that opens the panel, and "_Gb" is the panel itself, which
        // Buttons.Start finds by that child name.
        foreach (var b in new[] { "Play", "Store", "Settings", "Free Coins", "Gb" }) UIButton(b, buttons);
        var gb = Obj("_Gb", buttons, 0, 0, typeof(RectTransform));
        var text2 = Label("Text2", gb, "Follow us for news of the game.");
        // The starting x of -23.8 is what Program.View prints as "text2 x" until the panel moves
        // it.
        text2.transform.localPosition = new Vector3(-23.8f, 12, 0);
        Add<_Gb>(gb, g => g.text2 = text2);
        // Closing the panel fires OnClose 0.3 into the Close state.
        Add<Animator>(gb).AddEvent("Close", 0.3f, "OnClose");
        UIButton("Close", gb);
        // The panel starts hidden; Buttons.HandleOpenOrClose shows it.
        gb.SetActive(false);

        var store = Obj("Store", ui, 0, 0, typeof(RectTransform));
        Page(store, "SetbtonOpen", "ClosePage");
        Add<Store>(store, s =>
        {
            s.PointReviewCharacters = new[] { 1f, 0.5f, 0f };
            s.WaitReview = 2;
            s.SpeedMoveCharacter = 0.9f;
            s.GreenButton = new Sprite { name = "Green" };
            s.YellowButton = new Sprite { name = "Yellow" };
        });
        Label("Text", Obj("Coins", store, 0, 0, typeof(RectTransform)));
        UIButton("Close", store);
        var scroll = Obj("ScrollRect", store, 0, 0, typeof(RectTransform));
        Add<ScrollRect>(scroll);
        var content = Obj("Content", scroll, 0, 0, typeof(RectTransform));
        // A row for every fighter, and one that is not sold yet.
        foreach (var item in new[] {
            new[] { "Base Goku", "$1000" }, new[] { "Ssj Goku", "$0" }, new[] { "Ssjg Goku", "$6000" }, new[] { "Ssjb Goku", "$8000" },
            new[] { "Trunks", "$2000" }, new[] { "Ssj Trunks", "$3000" }, new[] { "Gohan", "$5000" }, new[] { "Ssj Gohan", "$6000" },
            new[] { "Bardock", "$1000" }, new[] { "Ssj Bardock", "$3000" }, new[] { "Ssj Vegeta", "$4000" }, new[] { "Ssjb Vegeta", "$8000" },
            new[] { "Ssj Gogeta", "$9000" }, new[] { "Ssj4 Gogeta", "$10000" }, new[] { "Next Fighter", "Soon" } })
        {
            // Row names without spaces match the Characters values, e.g. "Ssj4 Gogeta" gives
            // Ssj4Gogeta; "Next Fighter" matches none. Program.View reads each row's
            // BuyorSelected/Text and Level.
            var row = Obj(item[0], content, 0, 0, typeof(RectTransform));
            var buy = UIButton("BuyorSelected", row);
            Label("Text", buy.gameObject, item[1]);
            Label("Level", row);
            UIButton("Upgrade", row);
        }

        var settings = Obj("Settings", ui, 0, 0, typeof(RectTransform));
        Page(settings, "SetbtonOpen", "ClosePage");
        // The key is the control's object, and the handler name is what Program's "set" command
        // sends to this Settings page.
        OnChanged[Add<Slider>(Obj("SliderMS", settings, 0, 0, typeof(RectTransform))).gameObject] = "OnChangedMusic";
        OnChanged[Add<Slider>(Obj("SliderSFX", settings, 0, 0, typeof(RectTransform))).gameObject] = "OnChangedSoundFx";
        OnChanged[Add<Toggle>(Obj("ShowLevel", settings, 0, 0, typeof(RectTransform))).gameObject] = "OnChangedShowLevel";
        OnChanged[Add<Toggle>(Obj("ShowDamage", settings, 0, 0, typeof(RectTransform))).gameObject] = "OnChangedShowDamage";
        UIButton("Close", settings);
        Add<global::Settings>(settings);

        var msgbox = Obj("Msgbox", null, 0, 0, typeof(RectTransform));
        var boxAnim = Add<Animator>(msgbox);
        // Both states fire CloseMsgBox at 0.3. The animator and the backdrop Image start disabled,
        // and Info starts hidden.
        boxAnim.AddEvent("Open", 0.3f, "CloseMsgBox");
        boxAnim.AddEvent("Close", 0.3f, "CloseMsgBox");
        boxAnim.enabled = false;
        Add<Image>(msgbox).enabled = false;
        var info = Obj("Info", msgbox, 0, 0, typeof(RectTransform));
        Label("Text", info);
        foreach (var b in new[] { "OK", "Yes", "No" }) UIButton(b, info);
        info.SetActive(false);
        Add<Msgbox>(msgbox);

        MainAudio(null);
        // Buttons.Start finds this object with GameObject.Find("Ads").
        Add<Ads>(Obj("Ads", null));
        Add<Launch>(Obj("Launch", null));
    }

    /// <summary>
    /// A collider of w by h, centred on the object at the local position x, y.
    /// </summary>
    static GameObject Box(string name, GameObject parent, float x, float y, float w, float h, bool trigger = false)
    {
        var go = Obj(name, parent, x, y);
        Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.isTrigger = trigger; });
        return go;
    }

    static GameObject Prefab(string path, GameObject go)
    {
        // Scripts fetch the object by this path with Resources.Load, e.g. "Effects/HP Number" in
        // Enemy.
        Resources.Add(path, go);
        return go;
    }

    static void Events(Animator anim, string state, params object[] events)
    {
        // The arguments come in triples of time, method and argument. Events(anim, "Attack1",
        // 0.1f, "TakeDamage", 0, 0.3f, "EndAttacks", null) adds TakeDamage(0) at 0.1 and
        // EndAttacks at 0.3. A count that is not a multiple of three runs past the end of the
        // array.
        for (int i = 0; i < events.Length; i += 3) anim.AddEvent(state, Convert.ToSingle(events[i]), (string)events[i + 1], events[i + 2]);
    }

    static void BuildLevel()
    {
        // Must come first, because Enemy loads "Effects/HP Number" from Resources while it builds.
        BuildPrefabs();
        // The box is 1 by 2 at y 1, so its feet rest at y 0, the top of Ground.
        var player = Box("Player", null, 0, 1, 1, 2);
        player.tag = "Player";
        Add<Rigidbody2D>(player);
        Add<SpriteRenderer>(player);
        var anim = Add<Animator>(player);
        Events(anim, "Attack1", 0.1f, "TakeDamage", 0, 0.3f, "EndAttacks", null);
        Events(anim, "Attack2", 0.1f, "TakeDamage", 0, 0.3f, "EndAttacks", null);
        // Attack 3 of the fighters with an InstanceEffects branch is that effect alone, ended by
        // the clip; every other special attack runs in Actions, which waits for the clip's stop
        // frames (speed 0).
        var character = (Characters)Enum.Parse(typeof(Characters), Library.CurrentCharcter.Replace(" ", ""));
        foreach (var state in new[] { "Attack3", "Attack4", "Attack5" })
        {
            Events(anim, state, 0f, "InstanceEffects", null, 0f, "Actions", null);
            // Only Attack3 deals TakeDamage(1), at 0.2.
            if (state == "Attack3") anim.AddEvent(state, 0.2f, "TakeDamage", 1);
            // Characters up to Trunks are BaseGoku, SsjGoku, SsjgGoku, SsjbGoku and Trunks, whose
            // Attack3 ends at 0.5. Every other case gets eight SetSpeedAnimator(0) events at 0.3,
            // 0.6, … 2.4.
            if (state == "Attack3" && character <= Characters.Trunks) anim.AddEvent(state, 0.5f, "EndAttacks");
            else for (int i = 1; i <= 8; i++) anim.AddEvent(state, 0.3f * i, "SetSpeedAnimator", 0f);
        }
        // Config finds this Level child and its Text.
        Label("Text", Obj("Level", player, 0, 1.5f, typeof(RectTransform)));
        Obj("KI", player).SetActive(false);
        Obj("KI1", player).SetActive(false);
        Add<Controller>(player);
        Add<HealthManager>(player, h => h.MaxHealth = 1000);
        Add<DamageManager>(player, d =>
        {
            d.MinusHealths = new[] { 10, 12, 20, 30, 50 };
            d.Knocks = new[] { 1f, 2f, 3f, 4f, 5f };
            d.Reaches = new[] { 1.5f, 1.5f, 3f, 4f, 6f };
            d._Effects = new[] { "Trung don 1", "Trung don 1", "Trung don 2", "Trung don 2", "Trung don 3" };
        });
        Add<Attacks>(player);
        Add<Config>(player);
        Add<Skill>(player, s => s.UsedFlash = true);

        // The MainCamera tag lets Camera.main return this camera.
        var camera = Obj("Main Camera", null, 0, 3);
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Add<MainCamera>(camera, m => { m.SmoothTimeX = 0.1f; m.SmoothTimeY = 0.1f; });
        var limit = Obj("Limit Map", null);
        // The walls sit at x -20 and 50 and at y 20 and -3. The top and bottom walls are 80 wide
        // around x 15, so they span -25 to 55.
        Box("Left", limit, -20, 5, 1, 40);
        Box("Right", limit, 50, 5, 1, 40);
        Box("Top", limit, 15, 20, 80, 1);
        Box("Bottom", limit, 15, -3, 80, 1);

        var sounds = Obj("Sound Manager", null);
        // Six sources and 33 clips, "Sound 0" to "Sound 32"; the IndexSound values 5 and 18 fall
        // inside that range.
        for (int i = 0; i < 6; i++) Add<AudioSource>(sounds);
        Add<SoundManager>(sounds, s =>
        {
            s.clips = new AudioClip[33];
            for (int i = 0; i < s.clips.Length; i++) s.clips[i] = new AudioClip("Sound " + i);
        });
        var flash = Obj("FlashLight", null);
        flash.tag = "FlashLight";
        Add<Image>(Obj("Image", flash, 0, 0, typeof(RectTransform)), i => i.color = new Color(1, 1, 1, 1)).gameObject.SetActive(false);
        Add<FlashLight>(flash);
        Add<Effects>(Obj("Effects", null));

        var information = Obj("Information", null, 0, 0, typeof(RectTransform));
        // All four menus start hidden. These settings controls get no OnChanged entry, so "set"
        // only changes their value here.
        Obj("Pause Menu", information, 0, 0, typeof(RectTransform)).SetActive(false);
        var clear = Obj("Level Clear", information, 0, 0, typeof(RectTransform));
        Add<LevelClear>(clear);
        UIButton("Gift", clear);
        clear.SetActive(false);
        Add<Lose>(Obj("Lose Menu", information, 0, 0, typeof(RectTransform))).gameObject.SetActive(false);
        var settings = Obj("Settings", information, 0, 0, typeof(RectTransform));
        Add<Slider>(Obj("SliderMS", settings, 0, 0, typeof(RectTransform)));
        Add<Slider>(Obj("SliderSFX", settings, 0, 0, typeof(RectTransform)));
        Add<Toggle>(Obj("ShowLevel", settings, 0, 0, typeof(RectTransform)));
        Add<Toggle>(Obj("ShowDamage", settings, 0, 0, typeof(RectTransform)));
        Add<Settingingame>(settings);
        settings.SetActive(false);
        Add<Information>(information);
        Add<Pause>(information);
        Obj("Control Freak", null);
        // A finished rewarded ad in a level pays the revival.
        Add<Ads>(Obj("Ads", null), a => a.ADSAction = ADSActions.Revival);
        Add<Alert>(Label("Alert", null).gameObject);
        MainAudio(null);

        // Centre y -1 and height 2 put the top surface at y 0. The Ceiling also uses tag Ground
        // and layer 8.
        var ground = Box("Ground", null, 15, -1, 80, 2);
        ground.tag = "Ground";
        ground.layer = 8;
        var ceiling = Box("Ceiling", null, 18, 8, 2, 1);
        ceiling.tag = "Ground";
        ceiling.layer = 8;

        Enemy("Enemy", 8, false);
        Enemy("Enemy Orb", 11, true);
        Dragon();

        // A trigger with no gravity at x 18 and y 3, below the ceiling at y 8.
        var fire = Box("Fire", null, 18, 3, 0.5f, 1, true);
        fire.tag = "Fire";
        Add<Rigidbody2D>(fire, r => r.gravityScale = 0);
        Obj("Check", fire, 0, 0.5f);
        Add<Fire>(fire, f => { f.MinSpeed = 2; f.MaxSpeed = 3; f.Damage = 30; f.Effect = "Chay"; });
        // A trigger at x -15, between the player's start and the left wall.
        Add<CheckDead>(Box("Dead Zone", null, -15, 1, 2, 4, true));

        var tile = Obj("Water Tile", null, 5, 0);
        Add<MeshRenderer>(tile);
        Add<TileAnimator>(tile, t => { t.StartTime = 0.5f; t.Duration = 0.25f; t.TotalAnimationTime = 1f; });
        var layer = Obj("Background Layer", null);
        // The colour starts opaque (alpha 1) on the shared material.
        Add<MeshRenderer>(layer).sharedMaterial.SetColor("_Color", new Color(1, 1, 1, 1));
        Add<TileLayer>(layer);
        Add<TiledInitialShaderProperties>(layer, t => t.InitialOpacity = 0.5f);
        Add<ImportBehaviour>(Obj("Imported Map", null), i => i.Tiled2UnityXmlPath = "Level1.tiled2unity.xml");
    }

    /// <summary>
    /// The orb variant carries ThemNgoc with a Dragonball prefab. The other variant gets two LR
    /// Points at x 3 and 15 on layer 9.
    /// </summary>
    static void Enemy(string name, float x, bool orb)
    {
        var enemy = Box(name, null, x, 1, 1, 2);
        enemy.tag = "Enemy";
        Add<Rigidbody2D>(enemy);
        Add<AudioSource>(enemy);
        var anim = Add<Animator>(enemy);
        // Each of Attacks1 to Attacks5 fires InstanceEffects at 0.1 and EndAttacks at 0.5.
        for (int i = 1; i <= 5; i++) Events(anim, "Attacks" + i, 0.1f, "InstanceEffects", null, 0.5f, "EndAttacks", null);
        Obj("Right", enemy, 0.6f, 0);
        // Bottom sits at -1.05, just under the box's lower edge at -1.
        Obj("Bottom", enemy, 0, -1.05f);
        Add<TakeHP>(Obj("TakeHP", enemy, 0, 1.5f), t => t.Effect = Resources.Load<GameObject>("Effects/HP Number"));
        Add<EnemyHealth>(enemy, h => h.MaxHealth = 100);
        Add<EnemyDamage>(enemy, d =>
        {
            // Five entries in each array, matching the five attack states and the five Skills.
            d.Damages = new[] { 20, 25, 40, 50, 30 };
            d.Knocks = new[] { 1f, 1f, 3f, 3f, 2f };
            d._Effects = new[] { "Trung don 2", "Trung don 2", "Trung don 3", "Trung don 3", "Trung don 2" };
        });
        Add<EnemyAttacks>(enemy, a =>
        {
            // These names match the prefabs that BuildPrefabs registers under "Effects/".
            a.Skills = new[] { "Enemy Slash", "Enemy Slash", "Enemy Beam", "Enemy Blast", "Enemy Shot" };
            a.Points = new[] { new Vector2(0.8f, 0), new Vector2(0.8f, 0), new Vector2(0.6f, 0), new Vector2(0, 0), new Vector2(0.6f, 0) };
        });
        // The zone is a separate root at the origin, so its markers keep their world positions
        // however the enemy moves. Trai is at x 2, Phai at 16, Tren at y 7 and Duoi at y -1.5.
        var zone = Obj(name + " Zone", null);
        var e = Add<global::Enemy>(enemy, en =>
        {
            en.Trai = Box("Trai", zone, 2, 2, 1, 1, true).transform;
            en.Phai = Box("Phai", zone, 16, 2, 1, 1, true).transform;
            en.Tren = Box("Tren", zone, 9, 7, 1, 1, true).transform;
            en.Duoi = Box("Duoi", zone, 9, -1.5f, 1, 1, true).transform;
            en.DistancePlayerX = 1.2f;
            en.DistancePlayerY = 0.5f;
            en.IsAttackDefault = true;
        });
        // These fields are not public, so they are set through reflection.
        Set(e, "MinSpeed", 1f);
        Set(e, "MaxSpeed", 2f);
        if (orb)
            Add<ThemNgoc>(enemy, t => t.Dragonball = Prefab("Dragonball", Obj("Dragonball", null)));
        else
            foreach (var px in new[] { 3f, 15f }) Box("LR Point", zone, px, 1, 0.5f, 2, true).layer = 9;
    }

    static void Dragon()
    {
        // A 2 by 1.5 box at y 0.75, so its bottom rests on the ground at y 0.
        var dragon = Box("Dragon", null, 38, 0.75f, 2, 1.5f);
        dragon.tag = "Enemy";
        Add<Rigidbody2D>(dragon, r => r.constraints = RigidbodyConstraints2D.FreezeRotation);
        Add<Animator>(dragon);
        Add<AudioSource>(dragon);
        Add<AudioSource>(dragon);
        Add<EnemyHealth>(dragon, h => h.MaxHealth = 500);
        var body = Obj("Body", dragon);
        // Two triggers on Body: a large 16 by 6 area, and one matching the dragon's own box.
        Add<BoxCollider2D>(body, b => { b.size = new Vector2(16, 6); b.isTrigger = true; });
        Add<BoxCollider2D>(body, b => { b.size = new Vector2(2, 1.5f); b.isTrigger = true; });
        Add<Triggers>(body);
        Add<Dragon>(dragon, d =>
        {
            d.FlyUp = 10; d.SpeedChase = 15; d.TimeDelay = 1.5f; d.Damage = 50;
            // Two clips, one for each of the dragon's two AudioSources.
            d.clips = new[] { new AudioClip("Dragon Fly"), new AudioClip("Dragon Land") };
        });
    }

    static void BuildPrefabs()
    {
        // Each overlay is a bare object with a Canvas.
        foreach (var overlay in new[] { "Black", "Tension Line", "Hieu ung nhanh" })
            Add<Canvas>(Prefab("Effects/" + overlay, Obj(overlay, null)));

        var number = Prefab("Effects/HP Number", Obj("HP Number", null, 0, 0, typeof(RectTransform)));
        var text = Label("Text", number);
        Add<_Text>(text.gameObject);
        var numberAnim = Add<Animator>(text.gameObject);
        // The number starts in Show and fires EndEffect at 0.6.
        numberAnim.entryState = "Show";
        numberAnim.AddEvent("Show", 0.6f, "EndEffect");

        var dan = Prefab("Effects/Dan", Box("Dan", null, 0, 0, 0.3f, 0.3f, true));
        Add<Rigidbody2D>(dan, r => r.gravityScale = 0);
        Obj("Target", dan, 1, 0);
        Add<Bullet>(dan);
        var ball = Prefab("Effects/Tron xanh to", Box("Tron xanh to", null, 0, 0, 0.8f, 0.8f, true));
        Add<Rigidbody2D>(ball, r => r.gravityScale = 0);
        Obj("Target", ball, 1, 0);
        // On impact this bullet names "Vu no xanh", the 8 by 4 trigger registered on the next
        // line.
        Add<Bullet>(ball, b => { b.UntilFx = true; b.EffectExplosion = "Vu no xanh"; b.Speed = 10; b.IsShake = true; });
        Add<UntilEffect>(Prefab("Effects/Vu no xanh", Box("Vu no xanh", null, 0, 0, 8, 4, true)), u => { u.IndexSound = 5; u.IndexDamage = 4; });

        var beam = Prefab("Effects/Xanh kill 2", Obj("Xanh kill 2", null));
        Add<Placeholder>(beam);
        // A 36-long trigger part, with IsPlayer set to false.
        Add<_Bullet2>(Box("Part", beam, 0, 0, 36, 1, true), b => b.IsPlayer = false);

        var slash = Prefab("Effects/Enemy Slash", Obj("Enemy Slash", null));
        Add<Placeholder>(slash);
        Add<EnemySkills>(slash);
        // Starts in Play and deals TakeDamage(1) at 0.1.
        Add<Animator>(slash, a => { a.entryState = "Play"; a.AddEvent("Play", 0.1f, "TakeDamage", 1); });

        var enemyBeam = Prefab("Effects/Enemy Beam", Obj("Enemy Beam", null));
        Add<_Bullet2>(Box("Body", enemyBeam, 0.5f, 0, 1, 0.5f, true));
        Obj("End", enemyBeam, 1, 0);
        Add<Bullet2>(enemyBeam, b => { b.XDistance = 1; b.TimeRate = 0.05f; b.TimeDestroy = 1f; });

        var blast = Prefab("Effects/Enemy Blast", Obj("Enemy Blast", null));
        Add<Placeholder>(blast);
        Add<Bullet3>(blast);
        // Starts in Play and fires UsedTrigger at 0.2.
        Add<Animator>(blast, a => { a.entryState = "Play"; a.AddEvent("Play", 0.2f, "UsedTrigger"); });

        var shot = Prefab("Effects/Enemy Shot", Box("Enemy Shot", null, 0, 0, 0.4f, 0.4f, true));
        Add<Rigidbody2D>(shot, r => r.gravityScale = 0);
        Obj("Target", shot, 1, 0);
        // Uses IndexSound 18, inside the 33 clips of the Sound Manager.
        Add<Bullet4>(shot, b => { b.Speed = 8; b.TimeDestroy = 0.6f; b.IndexSound = 18; });
    }
}
