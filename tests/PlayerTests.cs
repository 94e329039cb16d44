/*
 * Drives the player in a freshly built level and checks movement and attacks by their effects:
 * enemy health, damage labels, spawned effects, camera and time state. Each test builds the level,
 * calls Still, places targets along x, then alternates key presses with timed waits before
 * asserting. Health starts at 100, so each expected value encodes the damage dealt.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>The enemies hold still, so only the player's hits change their health.</summary>
    static void Still()
    {
        // Both enemies must already exist, so this runs only after Level has built the scene.
        foreach (var name in new[] { "Enemy", "Enemy Orb" })
        {
            Find(name).GetComponent<Enemy>().BreakToAll = true;
            Find(name).GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    [Fact]
    public void Player_moves_and_the_combo_hits_an_enemy_in_reach()
    {
        Level();
        Still();
        // Half a second of walking right puts the player between 2.3 and 2.6, within reach of the
        // enemy at 3.5.
        Place("Enemy", 3.5f);
        Input.Hold(KeyCode.D, true);
        Wait(0.5f);
        Input.Hold(KeyCode.D, false);
        Assert.InRange(Find("Player").transform.position.x, 2.3f, 2.6f);
        Assert.Equal(1f, Find("Player").transform.localScale.x);

        Press(KeyCode.J);
        // Press runs one frame, so the first combo step is already active here; 0.4 s later it has
        // ended.
        Assert.Equal(1, Find("Player").GetComponent<Controller>().CurrentAttack);
        Wait(0.4f);
        Assert.Equal(0, Find("Player").GetComponent<Controller>().CurrentAttack);
        Assert.Equal(90, Enemy().Health);
        Assert.StartsWith("-10", Assert.Single(DamageNumbers()));
        Assert.Equal(100, Enemy("Enemy Orb").Health);

        // With damage labels off the second hit still lands, taking health from 90 to 78, and a
        // second later no label is left.
        Library.ShowDamages = false;
        Press(KeyCode.J);
        Wait(0.4f);
        Assert.Equal(78, Enemy().Health);
        Wait(1f);
        Assert.Empty(DamageNumbers());

        // After walking left for 0.2 s, the next hit is expected to miss.
        Input.Hold(KeyCode.A, true);
        Wait(0.2f);
        Input.Hold(KeyCode.A, false);
        Press(KeyCode.J);
        Wait(0.4f);
        Assert.Equal(78, Enemy().Health);
    }

    [Fact]
    public void A_critical_hit_deals_half_again_and_says_so()
    {
        Level();
        Still();
        Place("Enemy", 1.5f);
        Find("Player").GetComponent<DamageManager>().CriticalRate = 100;
        Press(KeyCode.J);
        Wait(0.2f);
        // A CriticalRate of 100 makes the hit critical: 10 becomes 15, taking health from 100 to
        // 85, and the label is scaled to 1.16.
        Assert.Equal(85, Enemy().Health);
        Assert.StartsWith("  Critical\n-10", Assert.Single(DamageNumbers()));
        Assert.Equal(new Vector3(1.16f, 1.16f, 0), Find("Enemy/TakeHP").transform.GetChild(0).localScale);
    }

    [Fact]
    public void Upgrades_raise_the_damage_by_five_percent_a_level()
    {
        Level();
        // Leveled to 5 after the scene is built, one hit takes 12 instead of the base 10.
        Library.LevelCharacter("Ssj Goku", 5);
        Still();
        Place("Enemy", 1.5f);
        Press(KeyCode.J);
        Wait(0.4f);
        Assert.Equal(88, Enemy().Health);
    }

    [Fact]
    public void Skill_event_hits_in_reach_with_a_flash_and_the_hit_effect_on_the_enemy()
    {
        Level();
        Still();
        Place("Enemy", 2.5f);
        Press(KeyCode.U);
        // The skill effect appears under the player on the press frame; by 0.2 s the flash is on
        // and 20 damage has landed.
        Assert.NotNull(Find("Player/Effect xanh skill(Clone)"));
        Wait(0.2f);
        Assert.True(Find("FlashLight/Image").activeSelf);
        Assert.Equal(80, Enemy().Health);
        Assert.NotNull(Find("Enemy/Trung don 2(Clone)"));
        Wait(0.5f);
        Assert.Equal(0, Find("Player").GetComponent<Controller>().CurrentAttack);
        Assert.False(Find("FlashLight/Image").activeSelf);
    }

    [Fact]
    public void Shots_fly_ahead_and_explode_on_an_enemy()
    {
        Level("Ssj Gohan");
        Still();
        Place("Enemy", 5);
        Place("Enemy Orb", 7);
        Press(KeyCode.U);
        Wait(1f);
        // The nearer enemy loses 60 while the one at 7 stays at full health.
        Assert.Equal(40, Enemy().Health);
        Assert.Equal(100, Enemy("Enemy Orb").Health);
        Assert.Null(Engine.Locate("Dan(Clone)"));
    }

    [Fact]
    public void Area_effect_hurts_every_enemy_but_the_one_the_projectile_hit()
    {
        Level("Ssj Vegeta");
        Still();
        Place("Enemy", 5);
        Place("Enemy Orb", 7);
        Press(KeyCode.O);
        // Until waits up to 3 s for the first damage, then 0.1 s more lets the blast reach both
        // enemies, each ending at 50.
        Assert.True(Until(() => Enemy().Health < 100, 3));
        Wait(0.1f);
        Assert.Equal(50, Enemy().Health);
        Assert.Equal(50, Enemy("Enemy Orb").Health);
        Assert.True(Camera.main.GetComponent<MainCamera>().IsShake);
        Wait(1f);
        Assert.Null(Engine.Locate("Vu no xanh(Clone)"));
        Assert.False(Camera.main.GetComponent<MainCamera>().IsShake);
    }

    [Fact]
    public void Beam_parts_hit_every_enemy_ahead_once()
    {
        Level();
        Still();
        Place("Enemy", 10);
        Place("Enemy Orb", 20);
        Press(KeyCode.O);
        // Waits up to 5 s for the beam part to appear, then expects the enemies at 10 and 20 to be
        // at 50 each.
        Assert.True(Until(() => Find("Player/Xanh kill 2(Clone)") != null, 5));
        Wait(0.1f);
        Assert.Equal(50, Enemy().Health);
        Assert.Equal(50, Enemy("Enemy Orb").Health);
    }

    [Theory]
    [InlineData("Base Goku")] [InlineData("Ssj Goku")] [InlineData("Ssjg Goku")] [InlineData("Ssjb Goku")]
    [InlineData("Trunks")] [InlineData("Ssj Trunks")] [InlineData("Gohan")] [InlineData("Ssj Gohan")]
    [InlineData("Bardock")] [InlineData("Ssj Bardock")] [InlineData("Ssj Vegeta")] [InlineData("Ssjb Vegeta")]
    [InlineData("Ssj Gogeta")] [InlineData("Ssj4 Gogeta")]
    public void Each_fighter_runs_its_special_attacks_to_their_end(string fighter)
    {
        Level(fighter);
        Place("Player", -8);
        var player = Find("Player");
        var ctl = player.GetComponent<Controller>();
        var mc = Camera.main.GetComponent<MainCamera>();
        // The character's enum name is the fighter string without spaces, so "Ssj Goku" gives
        // SsjGoku.
        Assert.Equal(fighter.Replace(" ", ""), player.GetComponent<Attacks>().character.ToString());
        // Each special key must start an attack and end it within 15 s, and after each one the
        // asserted flags, the time scale, the zoom of 5 and the player's canvases must be back to
        // normal.
        foreach (var key in new[] { KeyCode.U, KeyCode.I, KeyCode.O })
        {
            Press(key);
            Assert.NotEqual(0, ctl.CurrentAttack);
            Assert.True(Until(() => ctl.CurrentAttack == 0, 15), key + " did not end");
            Wait(0.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Library.IsPause);
            Assert.False(Player.OnLockHealth || Player.BreakKnock);
            Assert.False(mc.MoveCamera || mc.IsLockCamera);
            Assert.Equal(5f, Camera.main.orthographicSize);
            Assert.Empty(Engine.Locate("Player").GetComponentsInChildren<Canvas>());
        }
        Assert.True(Until(() => !player.GetComponent<Controller>().IsJump, 3));
    }

    [Fact]
    public void Ultimate_freezes_the_others_and_zooms_then_restores()
    {
        Level();
        Place("Player", -8);
        var mc = Camera.main.GetComponent<MainCamera>();
        Press(KeyCode.O);
        Wait(0.1f);
        Assert.True(Library.IsPause && Player.OnLockHealth);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(3f, Camera.main.orthographicSize);
        Assert.True(mc.IsLockCamera);
        Assert.False(Find("Player/Level/Text").activeSelf);
        // During the ultimate, health is locked, so a 500 hit leaves it at 1000; within 3 s time
        // returns to 1 and the rest is restored.
        Player.TakeDamage(500, 0, 1);
        Assert.Equal(1000, Player.Health);
        Assert.NotNull(Find("Player/Black(Clone)"));
        Assert.True(Until(() => Time.timeScale == 1f, 3));
        Assert.False(Library.IsPause);
        Assert.Equal(5f, Camera.main.orthographicSize);
        Assert.True(Find("Player/Level/Text").activeSelf);
    }
}
