/*
 * Shared base for scene tests: it resets global state, builds a scene through Scenes.Build and
 * advances it frame by frame through Engine, with lookup helpers by path. Tests start with
 * MainMenu or Level, and Dispose fails a test if the engine logged errors. Parallel runs are
 * disabled because all of this state is static.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scenes afresh and drives them as the host does.</summary>
public abstract class SceneTest : System.IDisposable
{
    protected static void MainMenu()
    {
        Fresh();
        Scenes.Build(Scenes.MainScene);
        Engine.Frame();
    }

    protected static void Level(string character = "Ssj Goku")
    {
        Fresh();
        Library.CurrentCharcter = character;
        Scenes.Build(Scenes.LevelScene);
        Engine.Frame();
        // Crits are turned off after the build so damage is fixed; a test that wants crits sets
        // the rate again itself.
        Find("Player").GetComponent<DamageManager>().CriticalRate = 0;
    }

    static void Fresh()
    {
        PlayerPrefs.DeleteAll();
        // Clears saved prefs and seeds Random with 7 so runs repeat, then puts the ad, network and
        // quit fakes into a known state.
        UnityEngine.Random.InitState(7);
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.HasQuit = false;
        Application.OpenedURLs.Clear();
        AndroidJavaObject.Started.Clear();
    }

    public void Dispose()
    {
        // xUnit disposes each test's instance after the test, so any engine error fails that test.
        Assert.Empty(Engine.Errors);
    }

    protected static GameObject Find(string path) { return Engine.Locate(path); }
    protected static void Wait(float seconds) { Engine.Run(seconds); }
    /// <summary>
    /// One frame after the press lets the input take effect at once.
    /// </summary>
    protected static void Press(KeyCode key) { Input.Press(key); Engine.Frame(); }

    protected static void Send(string path, string method, object arg = null)
    {
        Find(path).SendMessage(method, arg);
        Engine.Frame();
    }

    /// <summary>The message box's text while it shows, else null.</summary>
    protected static string Box
    {
        get { var info = Find("Msgbox/Info"); return info.activeSelf ? info.transform.Find("Text").GetComponent<Text>().text : null; }
    }

    /// <summary>Waits for the box to open, answers it and waits for it to close.</summary>
    protected static void Answer(string button)
    {
        Wait(0.5f);
        Send("Msgbox", "Bt" + button);
        Wait(0.5f);
    }

    protected static bool Usable(string path) { return Find(path).GetComponent<Button>().interactable; }
    protected static string Label(string path) { return Find(path).GetComponent<Text>().text; }

    protected static HealthManager Player { get { return Find("Player").GetComponent<HealthManager>(); } }
    protected static EnemyHealth Enemy(string name = "Enemy") { return Find(name).GetComponent<EnemyHealth>(); }

    protected static void Place(string path, float x, float y = 1)
    {
        Find(path).transform.position = new Vector3(x, y, 0);
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    protected static bool Until(System.Func<bool> condition, float seconds)
    {
        // The condition is checked before every frame and once more at the end, so a condition
        // that is already true costs no frame; the loop runs about seconds divided by Engine.Step
        // frames.
        for (float t = 0; t < seconds; t += Engine.Step)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    protected static string[] DamageNumbers(string enemy = "Enemy")
    {
        var takeHP = Find(enemy + "/TakeHP").transform;
        // Reads the Text of each child under the enemy's TakeHP, one entry per label shown.
        return Enumerable.Range(0, takeHP.childCount).Select(i => takeHP.GetChild(i).Find("Text").GetComponent<Text>().text).ToArray();
    }
}
