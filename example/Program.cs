// The example: starts a scene (Main Scene, or Level 1 by default) and reads one command a line
// from standard input. After each it prints what a player would see change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Runs one scene from standard input. Each line is split by Words and carried out by Run, then the
/// View taken after it is compared with the View from before, so that only the entries that changed
/// are printed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Also thrown as the exception message for an unknown command, so Main prints it again after "
    /// ? ".
    /// </summary>
    const string Help = "commands: load main|level | press KEY | hold KEY SECONDS | send PATH METHOD [ARG] | play PATH STATE | set PATH VALUE | wait SECONDS | ad finished|skipped|failed|notready|ready | net on|off | show";

    public static void Main(string[] args)
    {
        // A first argument that starts with "main" in any case, such as "Main" or "mainscene",
        // picks Main Scene; any other argument, or none, picks Level 1.
        string scene = args.Length > 0 && args[0].StartsWith("main", StringComparison.OrdinalIgnoreCase) ? Scenes.MainScene : Scenes.LevelScene;
        // Sets both the current thread's culture and the default for new threads, so formatting
        // that names no culture (Coins.ToString(), the integers in string.Format) reads the same
        // on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Build(scene);
        // One frame is run before the first View, as Run does after most commands.
        Engine.Frame();
        Console.WriteLine("Scene: " + scene + ". " + Help);
        var before = View();
        // With an empty "before", every entry counts as new, so the whole starting view is
        // printed.
        Print(new Dictionary<string, string>(), before);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' are skipped without echo, so a script of
            // commands can carry comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Any exception is printed after "  ? " and the loop goes on. This covers a missing
            // argument, a bad number or key name, an unknown path or the Help exception. The view
            // is still compared, so changes made before the throw are shown.
            try { Run(Words(line)); }
            catch (Exception e) { Console.WriteLine("  ? " + e.Message); }
            var after = View();
            // "show" and "load" compare against an empty dictionary, so they print the full view;
            // other commands print only the differences.
            Print(line == "show" || line.StartsWith("load") ? new Dictionary<string, string>() : before, after);
            before = after;
        }
    }

    /// <summary>Words split at spaces; a "quoted path" is one word, and the fourth word runs to the end.</summary>
    static string[] Words(string line)
    {
        var words = new List<string>();
        // At most three words are split off; whatever remains becomes a single fourth word, the
        // optional argument of "send".
        while (line.Length > 0 && words.Count < 3)
        {
            // A word that opens with a quote ends at the next quote, so it may hold spaces.
            // Otherwise it ends at the next space. Example: `send "UI/Buttons/Store" OnClick a b`
            // gives send, UI/Buttons/Store, OnClick and "a b".
            int end = line[0] == '"' ? line.IndexOf('"', 1) : line.IndexOf(' ');
            // With no closing quote or no further space, the word runs to the end of the line.
            if (end < 0) end = line.Length;
            words.Add(line.Substring(0, end).Trim('"'));
            // Math.Min keeps the start inside the string when the word ended at the line's end
            // (end == Length).
            line = line.Substring(Math.Min(line.Length, end + 1)).Trim();
        }
        if (line.Length > 0) words.Add(line);
        return words.ToArray();
    }

    /// <summary>
    /// The name is matched case-insensitively, so "a" gives KeyCode.A. An unknown name makes
    /// Enum.Parse throw, and Main reports it.
    /// </summary>
    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
    /// <summary>
    /// Also used for slider values in "set", always with a dot as the decimal mark.
    /// </summary>
    static float Seconds(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] c)
    {
        switch (c[0])
        {
            // A press is followed by a single frame.
            case "press": Input.Press(Key(c[1])); Engine.Frame(); break;
            case "hold":
                // The key stays held for the whole of Engine.Run and is released afterwards, with
                // no extra frame; the next command's frames see the release.
                Input.Hold(Key(c[1]), true);
                Engine.Run(Seconds(c[2]));
                Input.Hold(Key(c[1]), false);
                break;
            case "send":
                var go = Engine.Locate(c[1]) ?? throw new Exception("no object " + c[1]);
                // The argument is the rest of the line as one string, or null when the line has
                // only three words.
                go.SendMessage(c[2], c.Length > 3 ? c[3] : null);
                Engine.Frame();
                break;
            case "play":
                (Engine.Locate(c[1]) ?? throw new Exception("no object " + c[1])).GetComponent<Animator>().Play(c[2]);
                Engine.Frame();
                break;
            case "set":
                var control = Engine.Locate(c[1]) ?? throw new Exception("no object " + c[1]);
                // A Slider takes a float. Anything else is treated as a Toggle and takes
                // bool.Parse, which accepts only true or false in any case.
                if (control.GetComponent<Slider>() != null) control.GetComponent<Slider>().value = Seconds(c[2]);
                else control.GetComponent<Toggle>().isOn = bool.Parse(c[2]);
                // Setting the value here calls no handler. Instead, the handler name recorded in
                // Scenes.OnChanged is sent to the control's parent page. Controls with no entry,
                // such as the level's settings controls, only get their value.
                if (Scenes.OnChanged.TryGetValue(control, out var handler)) control.transform.parent.SendMessage(handler);
                break;
            case "wait": Engine.Run(Seconds(c[1])); break;
            case "ad":
                // "ready" and "notready" set Advertisement.Ready. Any other word is parsed
                // case-insensitively into ShowResult, so "skipped" gives ShowResult.Skipped and an
                // unknown word throws.
                if (c[1] == "notready" || c[1] == "ready") Advertisement.Ready = c[1] == "ready";
                else Advertisement.Result = (ShowResult)Enum.Parse(typeof(ShowResult), c[1], true);
                break;
            case "net":
                // Only "off" sets NotReachable; any other word sets ReachableViaLocalAreaNetwork.
                Application.internetReachability = c[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "load":
                // Scenes.Build resets the engine and the shared state before building, so nothing
                // of the old scene stays.
                Scenes.Build(c[1].StartsWith("main", StringComparison.OrdinalIgnoreCase) ? Scenes.MainScene : Scenes.LevelScene);
                Engine.Frame();
                break;
            case "show": break;
            default: throw new Exception(Help);
        }
    }

    /// <summary>
    /// Prints each entry of "after" that is new or has a different value, then each key that exists
    /// only in "before" as "(gone)". Example: before {coins: 10}, after {coins: 20, quit: yes}
    /// prints "coins: 20" and "quit: yes".
    /// </summary>
    static void Print(Dictionary<string, string> before, Dictionary<string, string> after)
    {
        foreach (var pair in after)
            if (!before.TryGetValue(pair.Key, out var old) || old != pair.Value)
                Console.WriteLine("  " + pair.Key + ": " + pair.Value);
        foreach (var key in before.Keys.Where(k => !after.ContainsKey(k)))
            Console.WriteLine("  " + key + ": (gone)");
    }

    /// <summary>
    /// Rounds to one decimal place with a dot, e.g. 1.26 gives "1.3" and -23.8 gives "-23.8".
    /// </summary>
    static string F(float f) { return f.ToString("0.0", CultureInfo.InvariantCulture); }

    /// <summary>
    /// A path that is not found counts as hidden. Only activeSelf is checked, not whether the
    /// parents are active.
    /// </summary>
    static string Active(string path) { var go = Engine.Locate(path); return go != null && go.activeSelf ? "shown" : "hidden"; }

    /// <summary>What a player would see, by name.</summary>
    public static Dictionary<string, string> View()
    {
        var v = new Dictionary<string, string>();
        v["coins"] = Library.Coins.ToString();
        v["time scale"] = F(Time.timeScale);
        // This entry, and the two that follow, appears only once its value is non-zero or true, so
        // it prints as new the first time.
        if (Application.OpenedURLs.Count > 0) v["urls opened"] = Application.OpenedURLs.Count.ToString();
        if (AndroidJavaObject.Started.Count > 0) v["android activities started"] = AndroidJavaObject.Started.Count.ToString();
        if (Application.HasQuit) v["quit"] = "yes";
        v["ads shown"] = Advertisement.Shown + " rewarded, " + GoogleMobileAds.Api.InterstitialAd.Shown + " interstitial";
        // Only Main Scene has Msgbox/Info; its presence selects the menu view and ends early,
        // otherwise the level view below is built.
        var msgbox = Engine.Locate("Msgbox/Info");
        if (msgbox != null)
        {
            // An open box shows its text and the active buttons among OK, Yes and No, e.g.
            // "[Yes/No]".
            v["message box"] = msgbox.activeSelf
                ? msgbox.transform.Find("Text").GetComponent<Text>().text + " [" + string.Join("/", new[] { "OK", "Yes", "No" }.Where(b => msgbox.transform.Find(b).gameObject.activeSelf)) + "]"
                : "closed";
            // Only the Store button is read; Buttons sets every menu button's interactable
            // together.
            v["menu buttons"] = Engine.Locate("UI/Buttons/Store").GetComponent<Button>().interactable ? "usable" : "locked";
            v["_Gb panel"] = Active("UI/Buttons/_Gb") + ", text2 x " + F(Engine.Locate("UI/Buttons/_Gb/Text2").transform.localPosition.x);
            v["store"] = "coins " + Engine.Locate("UI/Store/Coins/Text").GetComponent<Text>().text
                + ", preview " + F(Engine.Locate("UI/Store/ScrollRect").GetComponent<ScrollRect>().normalizedPosition.y)
                + ", close " + (Engine.Locate("UI/Store/Close").GetComponent<Button>().interactable ? "usable" : "locked");
            // One entry for each store row, including the unsold "Next Fighter" row.
            foreach (Transform item in Children(Engine.Locate("UI/Store/ScrollRect/Content").transform))
                v["store " + item.name] = item.Find("BuyorSelected/Text").GetComponent<Text>().text + ", " + item.Find("Level").GetComponent<Text>().text;
            // Music and effects volumes are read from the first and second AudioSource, in the
            // order Scenes.MainAudio adds them.
            v["settings"] = string.Format("music {0}, effects {1}, show level {2}, show damage {3}; volumes {4}/{5}", F(Library.Music), F(Library.SoundFx), Library.ShowLevel, Library.ShowDamages,
                F(Engine.Locate("Main Audio").GetComponents<AudioSource>()[0].volume), F(Engine.Locate("Main Audio").GetComponents<AudioSource>()[1].volume));
            if (Library.CoolDownFreeCoins > 0) v["free coins cooldown"] = Library.CoolDownFreeCoins + "s";
            return v;
        }
        var alert = Engine.Locate("Alert").GetComponent<Text>();
        v["alert"] = alert.enabled ? alert.text : "none";
        foreach (var menu in new[] { "Pause Menu", "Level Clear", "Level Clear/Gift", "Lose Menu", "Settings" })
            v[menu] = Active("Information/" + menu);
        v["controls"] = Active("Control Freak");
        var player = Engine.Locate("Player");
        var hm = player.GetComponent<HealthManager>();
        v["player"] = string.Format("health {0}{1}, x {2}, y {3}, attack {4}", hm.Health, hm.IsDead ? " (dead)" : "",
            F(player.transform.position.x), F(player.transform.position.y), player.GetComponent<Controller>().CurrentAttack);
        v["player level label"] = Active("Player/Level");
        var cam = Camera.main;
        v["camera"] = string.Format("x {0}, y {1}, size {2}", F(cam.transform.position.x), F(cam.transform.position.y), F(cam.orthographicSize));
        v["flash"] = Active("FlashLight/Image");
        foreach (var name in new[] { "Enemy", "Enemy Orb", "Dragon" })
        {
            var e = Engine.Locate(name);
            // A destroyed enemy shows as "gone" and its damage-number entry disappears, so Print
            // reports that entry as "(gone)".
            if (e == null) { v[name] = "gone"; continue; }
            var eh = e.GetComponent<EnemyHealth>();
            v[name] = string.Format("health {0}{1}, x {2}, y {3}", eh.Health, eh.IsDead ? " (dead)" : "", F(e.transform.position.x), F(e.transform.position.y));
            var takeHP = e.transform.Find("TakeHP");
            if (takeHP != null)
                v[name + " damage numbers"] = string.Join(" | ", Children(takeHP).Select(n => n.Find("Text").GetComponent<Text>().text.Replace("\n", " ")));
        }
        // Counts only the non-null entries of Library.Dragonball.
        v["orbs"] = Library.Dragonball.Count(o => o != null).ToString();
        v["Fire"] = Engine.Locate("Fire") != null ? "y " + F(Engine.Locate("Fire").transform.position.y) : "gone";
        v["water tile"] = Engine.Locate("Water Tile").GetComponent<MeshRenderer>().enabled ? "shown" : "hidden";
        // The alpha of the material's _Color, which the scene sets to 1 and gives
        // TiledInitialShaderProperties an InitialOpacity of 0.5.
        v["background opacity"] = F(Engine.Locate("Background Layer").GetComponent<MeshRenderer>().material.GetColor("_Color").a);
        v["script errors"] = Engine.Errors.Count.ToString();
        return v;
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }
}
