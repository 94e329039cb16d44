/*
 * Exercises the in-level interface: pause, settings, the lose menu with its rewarded-ad revival,
 * and level clear with its gift. Handlers are called by name through Send. Results are read from
 * Time.timeScale, the active panels, Library values and the Alert text. Ad outcomes are set on the
 * Advertisement stub and through Application.internetReachability.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class LevelUiTests : SceneTest
{
    /// <summary>
    /// Reads activeSelf, the object's own flag, whether or not its parents are active.
    /// </summary>
    static bool Shown(string path) { return Find(path).activeSelf; }

    [Fact]
    public void Escape_and_the_pause_button_toggle_the_pause()
    {
        Level();
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("Information/Pause Menu"));
        Assert.False(Shown("Control Freak"));
        // An unchanged enemy position over 1 s shows that a time scale of 0 freezes the scene.
        var enemy = Find("Enemy").transform.position;
        Wait(1f);
        Assert.Equal(enemy, Find("Enemy").transform.position);
        Send("Information", "OnPause");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("Information/Pause Menu"));
        Assert.True(Shown("Control Freak"));

        // With the lose menu showing, Escape must not pause the game.
        Find("Information/Lose Menu").SetActive(true);
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void In_level_settings_apply_or_cancel()
    {
        Level();
        Library.Music = 0.3f;
        Send("Information", "OnPause");
        Send("Information/Settings", "OnOpen");
        Assert.False(Shown("Information/Pause Menu"));
        // Opening settings copies the current Library values into the controls, and Escape while
        // they are open keeps the game paused.
        Assert.Equal(0.3f, Find("Information/Settings/SliderMS").GetComponent<Slider>().value);
        Assert.True(Find("Information/Settings/ShowLevel").GetComponent<Toggle>().isOn);
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);

        Find("Information/Settings/SliderSFX").GetComponent<Slider>().value = 0.4f;
        Find("Information/Settings/ShowLevel").GetComponent<Toggle>().isOn = false;
        // Cancel discards the edited slider and toggle, so SoundFx stays 1 and the level label
        // stays shown, and the game resumes.
        Send("Information/Settings", "OnCancel");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Library.SoundFx);
        Assert.True(Shown("Player/Level"));

        Send("Information", "OnPause");
        Send("Information/Settings", "OnOpen");
        Find("Information/Settings/SliderSFX").GetComponent<Slider>().value = 0.4f;
        Find("Information/Settings/ShowLevel").GetComponent<Toggle>().isOn = false;
        // Apply writes 0.4 to SoundFxVolume, every Sound Manager source and the second Main Audio
        // source, hides the level label and resumes the game.
        Send("Information/Settings", "ApplySettings");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("Information/Settings"));
        Assert.Equal(0.4f, Library.SoundFxVolume);
        Assert.All(Find("Sound Manager").GetComponents<AudioSource>(), a => Assert.Equal(0.4f, a.volume));
        Assert.Equal(0.4f, Find("Main Audio").GetComponents<AudioSource>()[1].volume);
        Assert.False(Shown("Player/Level"));
    }

    [Fact]
    public void Losing_opens_lose_and_a_finished_ad_revives()
    {
        Level();
        // Placing the player at -15 must kill it within 0.1 s, and its death opens the lose menu.
        Place("Player", -15);
        Wait(0.1f);
        Assert.True(Player.IsDead);
        Assert.True(Shown("Information/Lose Menu"));

        // A failed ad only alerts. With no ready ad and no network, the alert asks for a
        // connection and is hidden again after about 3 s, and the player stays dead.
        Advertisement.Result = ShowResult.Failed;
        Send("Information/Lose Menu", "OnRevival");
        Assert.Equal("The ad failed to be shown.", Find("Alert").GetComponent<Text>().text);
        Advertisement.Ready = false;
        Application.internetReachability = NetworkReachability.NotReachable;
        Send("Information/Lose Menu", "OnRevival");
        Assert.Equal("Please connect network to load ads!", Find("Alert").GetComponent<Text>().text);
        Wait(3.1f);
        Assert.False(Find("Alert").GetComponent<Text>().enabled);
        Assert.True(Player.IsDead);

        // Only a finished ad revives: health back to 1000 and the lose menu closed.
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
        Send("Information/Lose Menu", "OnRevival");
        Assert.False(Player.IsDead);
        Assert.Equal(1000, Player.Health);
        Assert.False(Shown("Information/Lose Menu"));
    }

    [Fact]
    public void The_last_enemy_dying_clears_the_level_and_the_gift_pays()
    {
        Level();
        // The level clears only when the last of the three enemies, the dragon, dies; Escape on
        // that screen leaves the time scale at 1.
        Enemy("Enemy").TakeDamage(1000, 0, 100);
        Enemy("Enemy Orb").TakeDamage(1000, 0, 100);
        Wait(0.1f);
        Assert.False(Shown("Information/Level Clear"));
        Enemy("Dragon").TakeDamage(1000, 0, 100);
        Wait(0.1f);
        Assert.True(Shown("Information/Level Clear"));
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);

        Send("Information/Level Clear", "OnGift");
        // The gift pays between 800 and 999 coins, and the alert quotes the exact amount.
        Assert.InRange(Library.Coins, 800, 999);
        Assert.Equal("You've just received " + Library.Coins + " coins.", Find("Alert").GetComponent<Text>().text);
        Assert.False(Shown("Information/Level Clear/Gift"));
        Assert.False(Player.IsDead);
    }
}
