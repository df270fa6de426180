/*
 * Plays scene 3 through the fire boss fight, the rune-locked final door and the final boss fight,
 * and checks hit points, spawns, timings and scales along the way. Load caches the player and text
 * manager that the helpers read, so each test calls it first. WaitFor steps the engine until a
 * condition holds or a frame-counted limit runs out. Run and ShootTurnip are built on WaitFor, so
 * they refill hearts too. Where a test checks healing, it sets the player's HP itself after its
 * last wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Fire boss, runes and final door, final boss. Long fights keep the player alive by refilling the hearts each frame.
/// </summary>
public class FireFinalBossTests
{
    /// <summary>
    /// Set by Load; WaitFor writes its currentHP on every frame, so Load must run before any wait.
    /// </summary>
    Titan_Player hunter;
    BossTextManager texts;

    /// <summary>
    /// Read fresh on every use, so it follows the player as it moves.
    /// </summary>
    Vector3 Spot => hunter.transform.position;

    void Load()
    {
        // Play.Load seeds Random with 1 before loading, which makes random rolls such as the big
        // turnip kinds repeat from run to run.
        Play.Load(3);
        hunter = Play.Find<Titan_Player>();
        texts = Play.Find<BossTextManager>();
    }

    /// <summary>
    /// Counts of live objects of one type; tests compare the length to see spawns and despawns.
    /// </summary>
    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // The tolerance is a radius around the expected point: with the default 0.01, any point
        // farther than 0.01 units away fails.
        Assert.True((expected - actual).magnitude < tolerance, $"{actual} is not at {expected}");
    }

    /// <summary>Steps until done holds, refilling the hearts each frame.</summary>
    void WaitFor(Func<bool> done, float seconds)
    {
        // Time is the sum of FrameTime over the steps taken, not a clock. The condition is checked
        // before each step, so a condition that already holds costs no frame.
        for (float t = 0; !done(); t += Engine.FrameTime)
        {
            // Fails once the summed time reaches the limit while the condition is still false.
            Assert.True(t < seconds, "timed out");
            // The refill runs before each step, so damage taken in a frame never carries into the
            // next one.
            hunter.currentHP = hunter.maxHP;
            Engine.Step();
        }
    }

    void Run(float seconds)
    {
        // Whole frames only: with a frame time of 0.02 s, Run(1.9f) rounds to 95 steps.
        int frames = (int)Math.Round(seconds / Engine.FrameTime);
        // The post-decrement compares before lowering the count, so the condition becomes true on
        // the check after exactly that many steps. The extra second of limit keeps rounding from
        // tripping the timeout first.
        WaitFor(() => frames-- == 0, seconds + 1);
    }

    /// <summary>
    /// Returns the first arrow found, which is null if none is out.
    /// </summary>
    static Arrow Shoot(float x, float y)
    {
        // Equal moves in opposite directions for 0.02 s each leave the player about where it
        // started, and the second move sets the direction the shot takes.
        Play.Move(-x, -y, 0.02f);
        Play.Move(x, y, 0.02f);
        Play.Hold(KeyCode.E, 0.3f);
        return Play.Find<Arrow>();
    }

    /// <summary>Shoots up, puts a turnip of that kind into the arrow's way, then pulls the arrow back.</summary>
    Vector3 ShootTurnip<T>() where T : Component
    {
        // Waits up to 12 s for the boss to spawn a turnip of the requested kind.
        WaitFor(() => All<T>().Length > 0, 12);
        T turnip = All<T>()[0];
        Arrow arrow = Shoot(0, 1);
        // Stopping the turnip and placing it 0.8 units above the arrow puts it in the arrow's
        // upward path.
        turnip.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        turnip.transform.position = arrow.transform.position + new Vector3(0, 0.8f, 0);
        // Position before the hit, returned so a caller can check what appears where the turnip
        // burst.
        Vector3 last = turnip.transform.position;
        // Unity's overloaded equality makes a destroyed object compare equal to null.
        WaitFor(() => turnip == null, 1);
        // A second hold of E pulls the arrow back; the wait after it ends once the arrow is gone.
        Play.Hold(KeyCode.E, 0.5f);
        WaitFor(() => Play.Find<Arrow>() == null, 1);
        Run(1);
        return last;
    }

    [Fact]
    public void FireBossFightRunsFromItsTriggerToItsDeath()
    {
        Load();
        FireBossFight boss = Play.Find<FireBossFight>();
        GameObject ring = boss.ringOfFire;
        // Down through the entrance, a pause, then up into the fight's trigger.
        Play.Move(0, -1, 2.7f);
        Engine.Run(0.3f);
        Play.Move(0, 1, 1);
        Assert.True(boss.fighting);
        Play.AssertFightStarted(texts.fireBoss, boss.audio, "FireTheme", boss.dungeonBlock);
        Play.Move(0, 1, 2.5f);
        // The ring starts off and must come on within 2.5 s, by which time the intro text is gone.
        Assert.False(ring.activeSelf);
        WaitFor(() => ring.activeSelf, 2.5f);
        Assert.False(texts.textBox.activeSelf);
        Shoot(0, 1);
        WaitFor(() => Play.Find<Arrow>() == null, 0.1f);
        // A shot while the ring is up leaves 9 hp, the same value the death test expects a reset
        // to restore.
        Assert.Equal(9, boss.currentHP);

        GameObject dragon = boss.dragons[0];
        Vector3 home = dragon.transform.position;
        // Fire fields of every dragon, flattened so one assertion can cover all of them.
        List<GameObject> fields = boss.dragonScript.SelectMany(d => d.rayOfFire.fireFields).ToList();
        WaitFor(() => dragon.activeSelf, 5.5f);
        WaitFor(() => fields[0].activeSelf, 1.5f);
        // The dragon shows at its destination before its fire starts.
        Near(boss.dragonScript[0].destination.transform.position, dragon.transform.position);
        Run(1.9f);
        // About 1.9 s later every field is lit, and the dragon has gone and is back near its
        // start. One more tenth of a second turns the first field off.
        Assert.All(fields, f => Assert.True(f.activeSelf));
        Assert.False(dragon.activeSelf);
        Near(home, dragon.transform.position, 0.2f);
        Run(0.1f);
        Assert.False(fields[0].activeSelf);

        WaitFor(() => All<Eruption>().Length == 1, 3.5f);
        // Each eruption appears at the player's spot; the step right before the second checks that
        // it follows the player's new spot.
        Near(Spot, All<Eruption>()[0].transform.position);
        Play.Move(1, 0, 0.24f);
        WaitFor(() => All<Eruption>().Length == 2, 0.5f);
        Near(Spot, All<Eruption>()[1].transform.position);
        Play.Move(-1, 0, 0.24f);

        WaitFor(() => !ring.activeSelf, 5);
        WaitFor(() => Play.Find<Fireball>() != null, 0.6f);
        Fireball ball = Play.Find<Fireball>();
        Near(boss.transform.position, ball.transform.position);
        Vector3 seen = ball.transform.position;
        // Keeps the last position the fireball had while it existed, because the reference reads
        // as null once it is destroyed.
        WaitFor(() =>
        {
            if (ball)
            {
                seen = ball.transform.position;
            }
            return ball == null;
        }, 8);
        Assert.True(seen.y < -103, "the fireball went before the FireballDeath wall");

        // Counts the boss down from 8 to 1 with one shot per pass, each fired after the ring
        // drops.
        for (int hp = 8; hp > 0; hp--)
        {
            if (hp == 5 || hp == 2)
            {
                // At 5 hp the pattern must reach 3 eruptions and 5 fireballs; at 2 hp it must
                // reach 4 and 7.
                var (eruptions, fireballs) = hp == 5 ? (3, 5) : (4, 7);
                WaitFor(() => All<Eruption>().Length == eruptions, 11);
                WaitFor(() => !ring.activeSelf, 5);
                // All only sees live fireballs, so the set collects each distinct instance as it
                // appears and keeps ones already destroyed.
                HashSet<Fireball> balls = new HashSet<Fireball>();
                WaitFor(() =>
                {
                    balls.UnionWith(All<Fireball>());
                    return balls.Count == fireballs;
                }, 8);
            }
            WaitFor(() => !ring.activeSelf, 16);
            Shoot(0, 1);
            WaitFor(() => boss.currentHP == hp, 1);
            Assert.True(ring.activeSelf);
            WaitFor(() => Play.Find<Arrow>() == null, 0.1f);
            // Ring width 3 at 8 or 7 hp, 4 at 6 to 4, and 5 at 3 or less; the second dragon's ray
            // grows 1, 1.5 and 2.5 at the same bands. For example, hp 5 gives 4 and 1.5.
            Assert.Equal(hp > 6 ? 3 : hp > 3 ? 4 : 5, ring.transform.localScale.x);
            Assert.Equal(hp > 6 ? 1 : hp > 3 ? 1.5f : 2.5f, boss.dragonScript[1].rayOfFire.transform.localScale.x);
        }

        WaitFor(() => !ring.activeSelf, 16);
        Shoot(0, 1);
        WaitFor(() => boss.currentHP == 0, 1);
        // Set after the last wait so the next refill can't hide the heal checked at the end.
        hunter.currentHP = 2;
        Assert.False(ring.activeSelf);
        Assert.False(boss.audio.isPlaying);
        // The boss stays active for 1.48 s after death and is gone one step later.
        Engine.Run(1.48f);
        Assert.True(boss.gameObject.activeSelf);
        Engine.Step();
        Assert.False(boss.gameObject.activeSelf);
        Assert.False(boss.dungeonBlock.activeSelf);
        Assert.Equal(3, hunter.currentHP);
    }

    [Fact]
    public void FinalDoorStaysLockedUntilTheThreeRunesAreLit()
    {
        Load();
        RuneManager runes = Play.Find<RuneManager>();
        // Stone, ice and fire runes in the order their bosses are disabled below.
        Rune[] lights = { runes.stoneRune, runes.iceRune, runes.fireRune };
        Play.Move(0, 1, 2.7f);
        // Walking up to the door shows the locked text for just under three seconds and keeps the
        // player below y 6.
        Assert.True(texts.textBox.activeSelf);
        Assert.Equal(texts.lockedDoor, texts.mesh.text);
        Engine.Run(2.8f);
        Assert.True(texts.textBox.activeSelf);
        Engine.Run(0.2f);
        Assert.False(texts.textBox.activeSelf);
        Assert.True(Spot.y < 6, "the locked door let the player in");
        Assert.All(lights, r => Assert.Equal(new Color(1, 1, 1, 1), r.renderer.color));

        // Turning the three boss objects off is enough for the runes to take activatedColor on the
        // next step.
        GameObject[] bosses = { Play.Find<StoneBossFight>().gameObject, Play.Find<IceBossFight>().gameObject, Play.Find<FireBossFight>().gameObject };
        foreach (GameObject boss in bosses)
        {
            boss.SetActive(false);
        }
        Engine.Step();
        Assert.All(lights, r => Assert.Equal(r.activatedColor, r.renderer.color));
        // Down then up into the door starts the fade, and 0.2 s later the player is at the final
        // arena, (0, 100, 0).
        Play.Move(0, -1, 0.5f);
        Play.Move(0, 1, 0.5f);
        Assert.True(Play.Find<FadeManager>().blackOutSquare.GetComponent<Image>().color.a > 0);
        Engine.Run(0.2f);
        Near(new Vector3(0, 100, 0), Spot);
    }

    [Fact]
    public void FinalBossFightRunsFromItsTriggerToTheWin()
    {
        Load();
        FinalBossFight boss = Play.Find<FinalBossFight>();
        GiantTurnip giant = Play.Find<GiantTurnip>();
        List<GameObject> shield = boss.startShield.turnips;
        // Placed at the arena's entrance, then walked up into the start trigger.
        Play.Teleport(new Vector3(0, 100, 0));
        Play.Move(0, 1, 1);
        Assert.True(boss.isFighting);
        Play.AssertFightStarted(texts.finalBoss, boss.audio, "FinalTheme", boss.dungeonBlock);
        Play.Move(0, 1, 2.5f);
        Assert.False(shield[0].activeSelf);
        WaitFor(() => shield[0].activeSelf, 0.5f);
        Assert.False(texts.textBox.activeSelf);
        // Two shield turnips at the start; shield[1] moves within 0.1 s and keeps 1.5 units from
        // the boss.
        Assert.Equal(2, boss.currentShieldCounter);
        Vector3 before = shield[1].transform.position;
        Run(0.1f);
        Assert.NotEqual(before, shield[1].transform.position);
        Assert.Equal(1.5f, (shield[1].transform.position - boss.transform.position).magnitude, 3);

        ExplodingField field = All<ExplodingField>()[0];
        List<string> sprites = new List<string>();
        // Records each distinct sprite name the field shows until it explodes. The order must be
        // Field1 to Field5, and the field is destroyed within 0.4 s after.
        WaitFor(() =>
        {
            string name = field.GetComponent<SpriteRenderer>().sprite?.name;
            if (name != null && !sprites.Contains(name))
            {
                sprites.Add(name);
            }
            return field.explosion.activeSelf;
        }, 3.2f);
        Assert.Equal(new[] { "Field1", "Field2", "Field3", "Field4", "Field5" }, sprites);
        WaitFor(() => field == null, 0.4f);

        ShootTurnip<GoodBigTurnip>();
        // One good turnip hit drops the counter from 2 to 1 and removes shield[1] first.
        Assert.Equal(1, boss.currentShieldCounter);
        Assert.False(shield[1].activeSelf);
        Assert.True(shield[0].activeSelf);
        WaitFor(() => All<GoodBigTurnip>().Length > 0, 12);
        GoodBigTurnip bouncer = All<GoodBigTurnip>()[0];
        Engine.Step();
        Rigidbody2D body = bouncer.GetComponent<Rigidbody2D>();
        // Placed near the left edge and moving left at 1, the turnip is moving right at 2 half a
        // second later.
        bouncer.transform.position = new Vector3(-7.2f, 112, 0);
        body.velocity = new Vector2(-1, 0);
        Run(0.5f);
        Near(new Vector3(2, 0, 0), body.velocity);
        ShootTurnip<GoodBigTurnip>();
        Assert.False(shield[0].activeSelf);
        Shoot(0, 1);
        // With both shield turnips down the arrow reaches the boss: 2 hp, the arrow is gone, and
        // the three-turnip phase shield is raised.
        WaitFor(() => boss.currentHP == 2, 1.5f);
        Assert.Null(Play.Find<Arrow>());
        Assert.All(boss.phaseShield.turnips, t => Assert.True(t.activeSelf));
        Assert.Equal(3, boss.currentShieldCounter);

        // Three good turnips bring the phase shield down, after which the giant turnip channels.
        for (int i = 0; i < 3; i++)
        {
            ShootTurnip<GoodBigTurnip>();
        }
        WaitFor(() => giant.channelCircle.activeSelf, 20);
        WaitFor(() => giant.giantTurnip.activeSelf, 2.1f);
        Transform sweep = giant.giantTurnip.transform;
        // The sweep starts near (-7, 104), reaches exactly x 7 and ends back at its start.
        Near(new Vector3(-7, 104, 0), sweep.position, 0.2f);
        float reach = -7;
        WaitFor(() =>
        {
            reach = Math.Max(reach, sweep.position.x);
            return !giant.giantTurnip.activeSelf;
        }, 2.5f);
        // reach starts at the sweep's start, so only a rightward move can raise it.
        Assert.Equal(7, reach, 3);
        Near(new Vector3(-7, 104, 0), sweep.position);
        Run(1);
        Shoot(0, 1);
        WaitFor(() => boss.currentHP == 1, 1.5f);
        Assert.True(boss.inPhaseThree);
        Assert.Equal(3, boss.currentShieldCounter);
        // Phase three shortens the wait between spawns below the second phase's value.
        Assert.True(boss.waitingTime < boss.secondWaitingTime);

        Vector3 burst = ShootTurnip<BadBigTurnip>();
        // A bad turnip hit leaves a RestFire where it burst.
        Near(burst, Play.Find<RestFire>().transform.position, 0.1f);
        WaitFor(() => All<BadBigTurnip>().Length > 0, 12);
        BadBigTurnip bad = All<BadBigTurnip>()[0];
        bad.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Put 0.7 units right of the player, a bad turnip explodes within two steps.
        bad.transform.position = Spot + new Vector3(0.7f, 0, 0);
        Engine.Step(2);
        Assert.True(bad.explosion.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            ShootTurnip<GoodBigTurnip>();
        }
        Shoot(0, 1);
        WaitFor(() => boss.currentHP == 0, 1.5f);
        // Set after the killing shot's wait so the heal to 3 comes from the win itself.
        hunter.currentHP = 2;
        Assert.False(boss.audio.isPlaying);
        Engine.Run(1);
        Assert.Equal("WinTheme", boss.audio.clip.name);
        Assert.True(boss.audio.isPlaying);
        Assert.True(texts.textBox.activeSelf);
        Assert.Equal(texts.win, texts.mesh.text);
        Assert.Equal(3, hunter.currentHP);
        // A shot after the win leaves hp at 0 and the phase shield down.
        Shoot(0, 1);
        Run(1.5f);
        Assert.Equal(0, boss.currentHP);
        Assert.All(boss.phaseShield.turnips, t => Assert.False(t.activeSelf));
    }

    [Fact]
    public void ArrowsDoNothingToTheFinalBossBeforeItsShieldFallsAndLoseTurnipStopsAtZero()
    {
        Load();
        FinalBossFight boss = Play.Find<FinalBossFight>();
        // Two teleports, the second to y 108.5 below the boss while the shield is still up.
        Play.Teleport(new Vector3(0, 102, 0));
        Play.Teleport(new Vector3(0, 108.5f, 0));
        Shoot(0, 1);
        Run(0.2f);
        // The arrow stays out 0.2 s after the shot, yet hp is still 3.
        Assert.Equal(3, boss.currentHP);
        Assert.NotNull(Play.Find<Arrow>());
        Run(3);
        // Two start-shield turnips: the first call leaves 1, and two more end at 0 with no turnip
        // left active.
        boss.LoseTurnip();
        Assert.Equal(1, boss.currentShieldCounter);
        boss.LoseTurnip();
        boss.LoseTurnip();
        Assert.Equal(0, boss.currentShieldCounter);
        Assert.All(boss.startShield.turnips, t => Assert.False(t.activeSelf));
    }

    [Fact]
    public void SpawnBigTurnipShiftsGoodProbAwayFromItsRoll()
    {
        Load();
        FinalBossFight boss = Play.Find<FinalBossFight>();
        int goods = 0;
        int bads = 0;
        // Eight rolls. A roll counts as good when the number of good turnips grew, and goodProb
        // must then be 0.05 higher; after a bad roll it must be 0.05 lower.
        for (int i = 0; i < 8; i++)
        {
            float odds = boss.goodProb;
            boss.SpawnBigTurnip();
            bool good = All<GoodBigTurnip>().Length > goods;
            goods = All<GoodBigTurnip>().Length;
            bads = All<BadBigTurnip>().Length;
            Assert.Equal(odds + (good ? 0.05f : -0.05f), boss.goodProb, 4);
        }
        // The fixed seed from Load makes this mix repeatable.
        Assert.True(goods > 0 && bads > 0, "both kinds were rolled");
    }

    [Fact]
    public void PlayerDeathMidFightResetsTheFireAndFinalFights()
    {
        Load();
        FireBossFight fire = Play.Find<FireBossFight>();
        FinalBossFight final = Play.Find<FinalBossFight>();
        // Into the fire arena long enough for its fight to run, with hp set to 5 so the reset to 9
        // is visible.
        Play.Teleport(new Vector3(0, -98, 0));
        Run(5.5f);
        fire.currentHP = 5;
        Play.Teleport(new Vector3(0, 102, 0));
        Run(1);
        Assert.True(fire.fighting && final.isFighting);
        // Death is set directly, because the refill in WaitFor would undo any lethal damage.
        hunter.isDead = true;
        Run(0.3f);
        Near(Vector3.zero, Spot);
        Assert.False(fire.fighting || final.isFighting);
        Assert.Equal(9, fire.currentHP);
        Assert.False(fire.dungeonBlock.activeSelf || final.dungeonBlock.activeSelf);
        // After 4.5 s more, no dragon, shield turnip or exploding field is left from either fight.
        Run(4.5f);
        Assert.All(fire.dragons, d => Assert.False(d.activeSelf));
        Assert.All(final.startShield.turnips, t => Assert.False(t.activeSelf));
        Assert.Empty(All<ExplodingField>());
    }
}
