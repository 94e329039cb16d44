/*
 * Exercises the main menu: the store's buying, selecting, upgrading and preview scroll, the
 * settings panel, the message box, quitting, the like and share rewards, free coins and the ads.
 * Handlers are called by name through Send, and the message box is answered through Answer. Its
 * text is read from Box, which reads null once the box is closed. Coins start at 0 unless a test
 * sets them. The service stubs count the ads shown and record the intents started.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Path prefix of the store's item rows, each holding a BuyorSelected button and a Level label.
    /// </summary>
    const string Items = "UI/Store/ScrollRect/Content/";

    [Fact]
    public void Store_buys_and_selects_through_the_message_box()
    {
        MainMenu();
        Library.Coins = 2500;
        Send("UI/Buttons", "OnStore");
        // The store opens through an animation; after 0.6 s the menu buttons are unusable and the
        // store's Close is usable.
        Wait(0.6f);
        Assert.False(Usable("UI/Buttons/Store"));
        Assert.True(Usable("UI/Store/Close"));
        Assert.Equal("2500", Label("UI/Store/Coins/Text"));

        // Each message is answered before the next request, so Box shows the reply to that request
        // alone.
        Send("UI/Store", "BuyorSelected", "Gohan");
        Assert.Equal("You don't have enough coins to buy.", Box);
        Answer("Ok");
        Send("UI/Store", "BuyorSelected", "Next Fighter");
        Assert.Equal("This character is not currently sold in this version.", Box);
        Answer("Ok");
        Send("UI/Store", "BuyorSelected", "Trunks");
        Assert.Equal("Do you really want to buy!", Box);
        // No leaves the coins and the $2000 price. Yes takes 2000 (2500 → 500) and changes the
        // label to Select. A further press selects Trunks, and the previously selected Ssj Goku
        // goes back to Select.
        Answer("No");
        Assert.Equal(2500, Library.Coins);
        Assert.Equal("$2000", Label(Items + "Trunks/BuyorSelected/Text"));

        Send("UI/Store", "BuyorSelected", "Trunks");
        Answer("Yes");
        Assert.Equal(500, Library.Coins);
        Assert.Equal("Select", Label(Items + "Trunks/BuyorSelected/Text"));
        Send("UI/Store", "BuyorSelected", "Trunks");
        Assert.Equal("Trunks", Library.CurrentCharcter);
        Assert.Equal("Selected", Label(Items + "Trunks/BuyorSelected/Text"));
        Assert.Equal("Select", Label(Items + "Ssj Goku/BuyorSelected/Text"));

        Send("UI/Store", "OnClose");
        Wait(0.6f);
        Assert.True(Usable("UI/Buttons/Store"));
        Assert.False(Usable("UI/Store/Close"));
    }

    [Fact]
    public void Store_upgrade_takes_the_coins_win_or_lose_and_stops_at_level_ten()
    {
        MainMenu();
        // Upgrading Trunks here shows no box, while Ssj Goku with only 500 coins is refused.
        Send("UI/Store", "Upgrade", "Trunks");
        Assert.Null(Box);
        Library.Coins = 500;
        Send("UI/Store", "Upgrade", "Ssj Goku");
        Assert.Equal("You do not have enough coins to upgrade.", Box);
        Answer("Ok");

        Library.Coins = 100000;
        bool failed = false, succeeded = false;
        // Upgrade success is random, so the loop runs up to 40 times until both a failure and a
        // success have been seen. Reaching level 9 resets to 1 so the loop never meets the cap.
        for (int i = 0; i < 40 && !(failed && succeeded); i++)
        {
            // LevelCharacter with -1 reads the level; other values set it, as the later calls do.
            int level = Library.LevelCharacter("Ssj Goku", -1), coins = Library.Coins;
            Send("UI/Store", "Upgrade", "Ssj Goku");
            // The price is level × 1000 coins for level × 5 % more damage; at level 3 that is 3000
            // coins for 15 %. The coins are taken either way, and only a success raises the level
            // by one.
            Assert.Equal("Do you really want to pay " + level * 1000 + " coins to increase " + level * 5 + "% damages?", Box);
            Answer("Yes");
            Assert.Equal(coins - level * 1000, Library.Coins);
            int now = Library.LevelCharacter("Ssj Goku", -1);
            if (Box == "Upgrade failed.") { failed = true; Assert.Equal(level, now); }
            else { succeeded = true; Assert.Equal("Upgrade successfully.", Box); Assert.Equal(level + 1, now); }
            Assert.Equal("Level" + now, Label(Items + "Ssj Goku/Level"));
            Answer("Ok");
            if (now == 9) Library.LevelCharacter("Ssj Goku", 1);
        }
        Assert.True(failed && succeeded);

        // At level 10 the upgrade is refused and nothing is charged.
        Library.LevelCharacter("Ssj Goku", 10);
        int before = Library.Coins;
        Send("UI/Store", "Upgrade", "Ssj Goku");
        Assert.Equal("You upgraded to maximum.", Box);
        Assert.Equal(before, Library.Coins);
    }

    [Fact]
    public void Store_preview_scrolls_between_its_points_until_a_click()
    {
        MainMenu();
        var scroll = Find("UI/Store/ScrollRect").GetComponent<ScrollRect>();
        // The preview starts at the top (y 1), is still there at 0.9 s, holds at 0.5 from 2.4 s to
        // 4.1 s and is at the bottom (0) by 5.9 s. After a click on an item it stays put for the
        // next 3 s.
        Send("UI/Store", "OnOpen");
        Wait(0.9f);
        Assert.Equal(1f, scroll.normalizedPosition.y);
        Wait(1.5f);
        Assert.Equal(0.5f, scroll.normalizedPosition.y, 2);
        Wait(1.7f);
        Assert.Equal(0.5f, scroll.normalizedPosition.y, 2);
        Wait(1.8f);
        Assert.Equal(0f, scroll.normalizedPosition.y, 2);
        Send("UI/Store", "BuyorSelected", "Ssj Goku");
        Wait(3f);
        Assert.Equal(0f, scroll.normalizedPosition.y, 2);
    }

    [Fact]
    public void Menu_settings_change_library_and_volumes_at_once()
    {
        MainMenu();
        Send("UI/Buttons", "OnSettings");
        Wait(0.6f);
        Find("UI/Settings/SliderMS").GetComponent<Slider>().value = 0.3f;
        // Each change goes through its own handler and takes effect at once with no apply step:
        // Library and both Main Audio sources follow.
        Send("UI/Settings", "OnChangedMusic");
        Find("UI/Settings/SliderSFX").GetComponent<Slider>().value = 0.6f;
        Send("UI/Settings", "OnChangedSoundFx");
        Find("UI/Settings/ShowLevel").GetComponent<Toggle>().isOn = false;
        Send("UI/Settings", "OnChangedShowLevel");
        Find("UI/Settings/ShowDamage").GetComponent<Toggle>().isOn = false;
        Send("UI/Settings", "OnChangedShowDamage");
        var audio = Find("Main Audio").GetComponents<AudioSource>();
        Assert.Equal(new[] { 0.3f, 0.6f }, new[] { Library.Music, Library.SoundFx });
        Assert.Equal(new[] { 0.3f, 0.6f }, new[] { audio[0].volume, audio[1].volume });
        Assert.False(Library.ShowLevel);
        Assert.False(Library.ShowDamages);
        Send("UI/Settings", "OnClose");
        Wait(0.6f);
        Assert.True(Usable("UI/Buttons/Settings"));
    }

    [Fact]
    public void Message_box_runs_its_callback_only_once_closed()
    {
        MainMenu();
        int ok = 0;
        // An OK box with Error status colours the OK button and hides Yes. Sending BtOk must not
        // run the callback at once, only by 0.5 s later, when the box has closed.
        Msgbox.Instance.Show("Saved.", MsgboxButtons.OK, MsgboxStatus.Error, () => ok++);
        Assert.Equal(Library.HexToColor("#F843008F"), Find("Msgbox/Info/OK").GetComponent<Image>().color);
        Assert.False(Find("Msgbox/Info/Yes").activeSelf);
        Wait(0.5f);
        Send("Msgbox", "BtOk");
        Assert.Equal(0, ok);
        Wait(0.5f);
        Assert.Equal(1, ok);
        Assert.Null(Box);

        bool? answer = null;
        // The Yes/No callback receives true for Yes and false for No.
        Msgbox.Instance.Show("Sure?", MsgboxButtons.YesNo, yes => answer = yes);
        Assert.True(Find("Msgbox/Info/No").activeSelf);
        Answer("No");
        Assert.False(answer);
        Msgbox.Instance.Show("Sure?", MsgboxButtons.YesNo, yes => answer = yes);
        Answer("Yes");
        Assert.True(answer);
        // A callback may open another box; Box then shows the second question, and its answer is
        // the one recorded.
        Msgbox.Instance.Show("Sure?", MsgboxButtons.YesNo,
            yes => Msgbox.Instance.Show("Really?", MsgboxButtons.YesNo, again => answer = again));
        Answer("Yes");
        Assert.Equal("Really?", Box);
        Answer("No");
        Assert.False(answer);

        answer = null;
        Msgbox.Instance.Show("Sure?", MsgboxButtons.YesNo, yes => answer = yes);
        Wait(0.5f);
        // Closing with OnCloseMsgBox rather than a button runs no callback.
        Msgbox.Instance.OnCloseMsgBox();
        Wait(0.5f);
        Assert.Null(answer);
        Assert.Null(Box);
    }

    [Fact]
    public void Escape_asks_to_quit()
    {
        MainMenu();
        Press(KeyCode.Escape);
        Assert.Equal("Do you really want to quit?", Box);
        Answer("No");
        Assert.Null(Box);
        // Two more Escapes 0.5 s apart must leave no box open and the application running; only
        // Yes quits.
        Press(KeyCode.Escape);
        Wait(0.5f);
        Press(KeyCode.Escape);
        Wait(0.5f);
        Assert.Null(Box);
        Assert.False(Application.HasQuit);
        Press(KeyCode.Escape);
        Answer("Yes");
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void Like_and_share_pay_once_when_focus_returns()
    {
        MainMenu();
        // The like reward is paid when focus comes back (true), not when it is lost, and only
        // once: a second like pays nothing.
        Send("UI", "OnFacebook");
        Assert.Single(Application.OpenedURLs);
        Send("UI", "OnApplicationFocus", false);
        Assert.Equal(0, Library.Coins);
        Send("UI", "OnApplicationFocus", true);
        Assert.Equal(1000, Library.Coins);
        Assert.Equal("You've just received 1000 coins.", Box);
        Answer("Ok");
        Send("UI", "OnFacebook");
        Send("UI", "OnApplicationFocus", true);
        Assert.Equal(1000, Library.Coins);

        // Share starts one Android SEND intent and pays 2000 on return, bringing the coins to
        // 3000; after both rewards IsLike and IsShare are set.
        Send("UI", "OnShare");
        var intent = Assert.Single(AndroidJavaObject.Started);
        Assert.Equal("android.intent.action.SEND", intent.fields["setAction"]);
        Send("UI", "OnApplicationFocus", true);
        Assert.Equal(3000, Library.Coins);
        Assert.Equal("You've just received 2000 coins.", Box);
        Assert.True(Library.IsLike && Library.IsShare);
    }

    [Fact]
    public void Free_coins_pay_then_wait_sixty_seconds()
    {
        MainMenu();
        int shown = Advertisement.Shown;
        // Free coins show an ad and pay 1000. A second try during the cooldown reports the seconds
        // left (59 straight after) and shows no ad, so the count rises by only one. After 59 s
        // more the next try pays again.
        Send("UI/Buttons", "OnFreeCoins");
        Assert.Equal(1000, Library.Coins);
        Assert.Equal("You've just received 1000 coins.", Box);
        Answer("Ok");
        Send("UI/Buttons", "OnFreeCoins");
        Assert.Equal("Please wait after 59s", Box);
        Answer("Ok");
        Assert.Equal(shown + 1, Advertisement.Shown);
        Wait(59f);
        Send("UI/Buttons", "OnFreeCoins");
        Assert.Equal(2000, Library.Coins);
        Assert.True(Usable("UI/Buttons/Store"));
    }

    [Fact]
    public void Ads_refuse_without_network_or_a_ready_ad()
    {
        MainMenu();
        // Without network, free coins report the missing connection. With network but no ready ad,
        // the launch reward reports the ad as not loaded and leaves launch null.
        Advertisement.Ready = false;
        Application.internetReachability = NetworkReachability.NotReachable;
        Send("UI/Buttons", "OnFreeCoins");
        Assert.Equal("Please connect network to load ads!", Box);
        Answer("Ok");
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Send("Launch", "OnLaunch");
        Assert.Equal("Please try again, this ads are currently loaded!", Box);
        Answer("Ok");
        Assert.Equal(0, Library.Coins);
        Assert.Null(Find("Ads").GetComponent<Ads>().launch);

        Advertisement.Ready = true;
        // With a ready ad, the launch pays 500 and leaves CoolDownFreeCoins at 0.
        Send("Launch", "OnLaunch");
        Assert.Equal(500, Library.Coins);
        Assert.Equal("You've just received 500 coins.", Box);
        Assert.Equal(0, Library.CoolDownFreeCoins);

        int shown = GoogleMobileAds.Api.InterstitialAd.Shown;
        // Two requests must count two shows; the stub's Show counts only a loaded ad and then
        // unloads it, so each request has to load a new one.
        Send("Ads", "OnShowInterstitial");
        Send("Ads", "OnShowInterstitial");
        Assert.Equal(shown + 2, GoogleMobileAds.Api.InterstitialAd.Shown);
    }

    [Fact]
    public void Gb_panel_opens_over_the_menu_and_closes_back()
    {
        MainMenu();
        // The _Gb panel opens over the buttons and makes Play unusable. Text22 moves Text2 to x
        // -29.4. The Close animation hides the panel within 0.4 s and puts Text2 back at -23.8.
        Send("UI/Buttons", "OnGb");
        Assert.True(Find("UI/Buttons/_Gb").activeSelf);
        Assert.False(Usable("UI/Buttons/Play"));
        Assert.True(Usable("UI/Buttons/_Gb/Close"));
        Send("UI/Buttons/_Gb", "Text22");
        Assert.Equal(-29.4f, Find("UI/Buttons/_Gb/Text2").transform.localPosition.x, 3);
        Find("UI/Buttons/_Gb").GetComponent<Animator>().Play("Close");
        Wait(0.4f);
        Assert.False(Find("UI/Buttons/_Gb").activeSelf);
        Assert.True(Usable("UI/Buttons/Play"));
        Assert.Equal(-23.8f, Find("UI/Buttons/_Gb/Text2").transform.localPosition.x, 3);
    }
}
