/*
 * Checks the level's enemies (the patrolling enemy, the orb, the fire and the dragon) through
 * positions, health, animator speed and spawned effects over simulated waits. Hold pins an enemy
 * out of the way so that only the one under test acts. Player health starts at 1000, so each
 * expected value is 1000 minus the damage of the hits before it.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Sets BreakToAll, stops the enemy's coroutines and zeroes its velocity before moving it, so
    /// it starts from rest at x.
    /// </summary>
    static void Hold(string name, float x)
    {
        Find(name).GetComponent<Enemy>().BreakToAll = true;
        Find(name).GetComponent<Enemy>().StopAllCoroutines();
        Find(name).GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Place(name, x);
    }

    static float X(string name) { return Find(name).transform.position.x; }

    [Fact]
    public void Enemy_patrols_turns_chases_attacks_freezes_and_dies()
    {
        Level();
        Place("Player", -8);
        Hold("Enemy Orb", 30);
        var enemy = Find("Enemy").transform;
        // The patrol is read from the facing: the enemy turns left (scale x -1) between 13.5 and
        // 15, then turns back between 3 and 4.5.
        Assert.True(Until(() => enemy.localScale.x == -1, 12));
        Assert.InRange(X("Enemy"), 13.5f, 15f);
        Assert.True(Until(() => enemy.localScale.x == 1, 15));
        Assert.InRange(X("Enemy"), 3f, 4.5f);

        Place("Player", 10);
        // The enemy must chase to within 1.3 of the player and then land a hit within 5 s.
        Assert.True(Until(() => Mathf.Abs(X("Enemy") - X("Player")) <= 1.3f, 8));
        Assert.True(Until(() => Player.Health < 1000, 5));

        // While paused the enemy must not move over 1 s and its animator speed is 0; unpausing
        // brings speed back to 1.
        Library.IsPause = true;
        Wait(0.1f);
        float x = X("Enemy");
        Wait(1f);
        Assert.Equal(x, X("Enemy"));
        Assert.Equal(0f, Find("Enemy").GetComponent<Animator>().speed);
        Library.IsPause = false;
        Wait(0.1f);
        Assert.Equal(1f, Find("Enemy").GetComponent<Animator>().speed);

        // 1000 damage kills it, and the object must be destroyed within 1.1 s.
        Enemy().TakeDamage(1000, 0, 100);
        Assert.True(Enemy().IsDead);
        Wait(1.1f);
        Assert.True(Find("Enemy") == null);
    }

    [Fact]
    public void Enemy_attacks_reach_the_player_through_their_effects()
    {
        Level();
        Hold("Enemy", -1.5f);
        Hold("Enemy Orb", 30);
        var ed = Find("Enemy").GetComponent<EnemyDamage>();

        // Attack 1 costs 20 (1000 → 980), leaves its hit effect under the player and pushes the
        // player past x 0.1; 0.6 s after it starts, the attack index is 0 and J is ready again.
        ed.StartAttacks(1);
        Wait(0.4f);
        Assert.Equal(980, Player.Health);
        Assert.NotNull(Find("Player/Trung don 2(Clone)"));
        Assert.True(Find("Player").transform.position.x > 0.1f);
        Wait(0.2f);
        Assert.Equal(0, ed.CurrentAttack);
        Assert.True(ed.IsReadyAttack_J);

        Place("Player", 2.5f);
        ed.StartAttacks(3);
        Assert.True(Until(() => Player.Health < 980, 1));
        // Attack 3 hits in steps of 40, so the drop from 980 is a multiple of 40; for example 980
        // → 900 is two hits.
        Assert.Equal(0, (980 - Player.Health) % 40);
        Wait(1f);
        Assert.True(Find("Enemy/Enemy Beam(Clone)") == null);

        Place("Player", 0);
        int health = Player.Health;
        ed.StartAttacks(4);
        Wait(1.2f);
        // Attack 4 costs 50 and attack 5 a further 30 (80 in all from the same start), and no shot
        // effect may remain.
        Assert.Equal(health - 50, Player.Health);

        Place("Player", 2.5f);
        ed.StartAttacks(5);
        Wait(1f);
        Assert.Equal(health - 80, Player.Health);
        Assert.Null(Engine.Locate("Enemy Shot(Clone)"));
    }

    [Fact]
    public void A_knock_breaks_the_players_attack_unless_BreakKnock_and_the_health_lock_keeps_the_health()
    {
        Level();
        Hold("Enemy", -1.5f);
        Hold("Enemy Orb", 30);
        var ed = Find("Enemy").GetComponent<EnemyDamage>();
        var ctl = Find("Player").GetComponent<Controller>();
        ed.StartAttacks(1);
        Wait(0.15f);
        // J pressed 0.15 s into the enemy attack is broken by the hit: health drops to 980 and the
        // player's attack index falls back to 0.
        Press(KeyCode.J);
        Assert.True(Until(() => Player.Health == 980, 0.3f));
        Assert.Equal(0, ctl.CurrentAttack);
        Wait(0.5f);

        Place("Player", 0);
        Press(KeyCode.J);
        // With BreakKnock the hit of attack 2 still costs 25 (980 → 955), but it neither moves the
        // player from x 0 nor breaks the player's second attack.
        Player.BreakKnock = true;
        ed.StartAttacks(2);
        Wait(0.25f);
        Assert.Equal(955, Player.Health);
        Assert.Equal(0f, Find("Player").transform.position.x);
        Assert.Equal(2, ctl.CurrentAttack);

        Wait(0.5f);
        // With OnLockHealth set, another attack 2 leaves the health at 955.
        Player.OnLockHealth = true;
        ed.StartAttacks(2);
        Wait(0.6f);
        Assert.Equal(955, Player.Health);
    }

    [Fact]
    public void An_orb_left_in_a_zone_draws_its_enemies_until_it_is_gone()
    {
        Level();
        Place("Player", -8);
        Place("Enemy", 5);
        // Killing the orb enemy drops one orb at x ≈ 11, listed in Library.Dragonball, and the
        // enemy placed at 5 must walk to within 0.3 of it.
        Enemy("Enemy Orb").TakeDamage(1000, 0, 100);
        Wait(0.1f);
        var orb = Assert.Single(Library.Dragonball);
        Assert.Equal(11f, orb.transform.position.x, 1);
        Assert.True(Until(() => Mathf.Abs(X("Enemy") - 11) <= 0.3f, 8));

        Object.Destroy(orb);
        Wait(0.1f);
        // Once the orb is destroyed, the enemy's DistancePlayerX must be back at 1.2.
        Assert.Equal(1.2f, Find("Enemy").GetComponent<Enemy>().DistancePlayerX);
    }

    [Fact]
    public void Fire_runs_between_ground_and_ceiling_and_burns_the_player_once()
    {
        Level();
        Place("Player", -8);
        Hold("Enemy", 40);
        Hold("Enemy Orb", 40);
        var fire = Find("Fire").transform;
        // The fire flips upside down near the ceiling (scale y -1, above y 6) and back near the
        // ground (below 1.5).
        Assert.True(Until(() => fire.localScale.y == -1, 5));
        Assert.True(fire.position.y > 6);
        Assert.True(Until(() => fire.localScale.y == 1, 6));
        Assert.True(fire.position.y < 1.5f);

        // Touching the player at the fire's height destroys the fire, costs 30 health once and
        // leaves a burn effect under the player.
        Place("Player", 18, fire.position.y);
        Wait(0.1f);
        Assert.True(Find("Fire") == null);
        Assert.Equal(970, Player.Health);
        Assert.NotNull(Find("Player/Chay(Clone)"));
    }

    [Fact]
    public void Dragon_waits_rises_hovers_dives_lands_and_repeats_until_dead()
    {
        Level();
        var dragon = Find("Dragon").transform;
        var rgb = dragon.GetComponent<Rigidbody2D>();
        // The dragon stays on the ground at y 0.75 until the player comes near x 33.5. At least
        // 1.4 s later it rises above 3 and freezes its body to hover. It then dives, shaking the
        // camera and hurting the player, and rises again within 4 s.
        Wait(2f);
        Assert.Equal(0.75f, dragon.position.y, 2);

        Place("Player", 33.5f);
        Wait(1.4f);
        Assert.Equal(0.75f, dragon.position.y, 2);
        Assert.True(Until(() => dragon.position.y > 3, 1));
        Assert.True(Until(() => rgb.constraints == RigidbodyConstraints2D.FreezeAll, 1));
        Assert.True(Until(() => Camera.main.GetComponent<MainCamera>().IsShake, 2));
        Assert.Equal(0.75f, dragon.position.y, 2);
        Assert.True(Player.Health < 1000);
        Assert.InRange(Find("Player").transform.position.x, 31f, 34f);
        Assert.True(Until(() => dragon.position.y > 3, 4));

        // After death the body stays frozen, so the height is unchanged over 0.5 s.
        Enemy("Dragon").TakeDamage(1000, 0, 100);
        Wait(0.1f);
        float y = dragon.position.y;
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, rgb.constraints);
        Wait(0.5f);
        Assert.Equal(y, dragon.position.y);
    }
}
