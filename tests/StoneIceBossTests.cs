/*
 * Plays the stone and ice boss fights of scene 3 from their triggers to the win, then checks
 * invincibility windows, one-time phase changes and the reset after a player death. The static
 * properties go through TitanManager.instance on every read, so they always see the currently
 * loaded scene. WalkIn, FaceUpAt and ShootAndPull drive input through Play. FightIce repeats one
 * dodge, shot or step at a time until a condition holds, and AssertWon checks the end state that
 * both wins share. Hearts are never refilled here, so HP checks reflect real hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoneIceBossTests
{
    static Titan_Player Player => TitanManager.instance.player;

    static BossTextManager Texts => TitanManager.instance.textManager;

    static Vector3 At => Player.transform.position;

    /// <summary>
    /// Live thorns, queried again on every read.
    /// </summary>
    static IceThorn[] Thorns => UnityEngine.Object.FindObjectsOfType<IceThorn>();

    /// <summary>
    /// From the start through the stone (-1) or ice (1) entrance, then up through the start trigger.
    /// </summary>
    static void WalkIn(float side, float up)
    {
        Play.Load(3);
        // -1 walks left to the stone entrance and 1 walks right to the ice one. The upward time
        // then differs: 1 s for stone and 2.5 s for ice.
        Play.Move(side, 0, 2.7f);
        Engine.Run(0.3f);
        Play.Move(0, 1, up);
    }

    static void ShootAndPull()
    {
        // The first hold fires and the second pulls the arrow back; each hold ends with a step
        // after E is released.
        Play.Hold(KeyCode.E, 0.1f);
        Play.Hold(KeyCode.E, 0.2f);
    }

    static void FaceUpAt(float x, float y)
    {
        Play.Teleport(new Vector3(x, y, 0));
        // A 0.02 s move up sets the facing with almost no travel, so later shots go up.
        Play.Move(0, 1, 0.02f);
    }

    /// <summary>
    /// Stands under the icicle wall: dodges each big icicle as it drops and shoots up through the gap it leaves.
    /// </summary>
    static void FightIce(IceBossFight boss, Func<bool> until)
    {
        // Each pass takes exactly one action, then checks the condition again.
        while (!until())
        {
            BigIcicle icicle = Play.Find<BigIcicle>();
            // An icicle counts as dropping once it has stopped following and shows its aim circle.
            if (icicle != null && !icicle.following && icicle.aimCircle.activeSelf)
            {
                // Waits half the burrow time less 0.2 s, then dodges upward. For example, a burrow
                // time of 2 gives a 0.8 s wait.
                Engine.Run(boss.currentBurrowedTime / 2 - 0.2f);
                Engine.SetAxis("Vertical", 1);
                Play.Press(KeyCode.Space);
                Engine.SetAxis("Vertical", 0);
                Engine.Run(0.2f);
            }
            else if (!boss.icicleWall.icicles[6].activeSelf && Play.Find<Arrow>() == null)
            {
                Play.Hold(KeyCode.E, 0.1f);
            }
            else
            {
                Engine.Step();
            }
        }
    }

    static void AssertWon(GameObject boss, GameObject block, Rune rune, MonoBehaviour start)
    {
        // Checked before the extra step; the rune color and the start trigger's removal are
        // checked after it.
        Assert.False(boss.activeSelf);
        Engine.Step();
        Assert.Equal(rune.activatedColor, rune.renderer.color);
        // A destroyed start component compares equal to null through Unity's overloaded equality.
        Assert.True(start == null);
        Assert.False(block.activeSelf);
        Assert.Equal(Player.maxHP, Player.currentHP);
        // A won fight restores full HP and a full sprite on every heart.
        Assert.All(Play.Find<HealthUI>().hearts, heart => Assert.Equal("HeartFull", heart.sprite.name));
    }

    [Fact]
    public void StoneFightFromTriggerToDeath()
    {
        WalkIn(-1, 1);
        StoneBossFight boss = Play.Find<StoneBossFight>();
        StoneFightStart start = Play.Find<StoneFightStart>();
        Play.AssertFightStarted(Texts.stoneBoss, boss.audio, "StoneTheme", boss.entranceBlock);
        Vector3 stood = At;
        // The intro text closes within 1.5 s, and 3 s later the boss has landed one unit above
        // where the player stood.
        Engine.Run(1.5f);
        Assert.False(Texts.textBox.activeSelf);
        Engine.Run(3);
        Assert.True(boss.transform.position == stood + new Vector3(0, 1, 0));

        ShootAndPull();
        // One hit takes 5 hp to 4 and shows the invincible color until invincibleTimer has passed.
        Assert.Equal(4, boss.bossCurrentHP);
        Assert.Equal(boss.invincible, boss.renderer.color);
        Assert.Null(Play.Find<Arrow>());
        Engine.Run(boss.invincibleTimer);
        Assert.False(boss.isInvincible);
        Assert.Equal(new Color(255, 255, 255, 255), boss.renderer.color);
        // Shots 1.6 s apart take 4 to 3 and then to 2. At 2 hp phase 2 begins: slightRed, with the
        // phase-2 speed, acceleration, cooldown and charge time copied into the live fields.
        for (int hp = 3; hp > 1; hp--)
        {
            Engine.Run(1.6f);
            ShootAndPull();
            Assert.Equal(hp, boss.bossCurrentHP);
        }
        Assert.True(boss.isPhase2);
        Assert.Equal(boss.slightRed, boss.renderer.color);
        Assert.Equal((boss.bossPhase2MaxSpeed, boss.bossPhase2Acceleration, boss.bossPhase2CD, boss.bossPhase2ChargeTime),
            (boss.bossMaxSpeed, boss.bossAcceleration, boss.bossCD, boss.bossChargeTime));
        Engine.Run(1.6f);
        ShootAndPull();
        Engine.Run(1.6f);
        ShootAndPull();
        Assert.Equal(0, boss.bossCurrentHP);
        Assert.False(boss.audio.isPlaying);
        // The dead boss stays active for 1.7 s and is gone 0.2 s later.
        Engine.Run(1.7f);
        Assert.True(boss.gameObject.activeSelf);
        Engine.Run(0.2f);
        AssertWon(boss.gameObject, boss.entranceBlock, TitanManager.instance.runeManager.stoneRune, start);
    }

    [Fact]
    public void IceFightFromTriggerToDeath()
    {
        WalkIn(1, 2.5f);
        IceBossFight boss = Play.Find<IceBossFight>();
        IceBossStart start = Play.Find<IceBossStart>();
        List<GameObject> wall = boss.icicleWall.icicles;
        Play.AssertFightStarted(Texts.iceBoss, boss.audio, "IceTheme", boss.dungeonBlock);

        // The first wall break must open exactly icicles 5 and 6, with no damage to the player,
        // and every thorn inside the boss's radius.
        FightIce(boss, () => !wall[6].activeSelf);
        Assert.Equal(boss.startThornCount, Thorns.Length);
        Assert.All(Thorns, thorn => Assert.True((thorn.transform.position - boss.centerOfRadius).magnitude <= boss.radius));
        Assert.Equal(new[] { 5, 6 }, Enumerable.Range(0, 12).Where(i => !wall[i].activeSelf));
        Assert.Equal(3, Player.currentHP);
        Engine.Run(1);
        // After a second and an O press every icicle is back with 1 hp.
        Play.Press(KeyCode.O);
        Assert.All(wall, icicle => Assert.True(icicle.activeSelf && icicle.GetComponent<IcicleWall>().currentIcicleHP == 1));

        // At 7 hp a slow circle lies at the player and thorns are out; half a second later the
        // wall is whole and the thorns are gone.
        FightIce(boss, () => boss.currentHealth == 7);
        Assert.Null(Play.Find<Arrow>());
        Assert.True(Play.Find<SlowCircle>().transform.position == At);
        Assert.NotEmpty(Thorns);
        Engine.Run(0.5f);
        Assert.All(wall, icicle => Assert.True(icicle.activeSelf));
        Assert.Empty(Thorns);

        FightIce(boss, () => boss.currentHealth == 6);
        Engine.Run(0.5f);
        Assert.True(boss.inPhaseTwo);
        // Phase two cuts the wait by 1 from the start value; phase three cuts it by 2 and turns
        // the boss red. Icicle hp rises to 2 and then 3.
        Assert.Equal((boss.startWaitingTime - 1, boss.phaseTwoThornCount), (boss.waitingTime, boss.currentThornCount));
        Assert.All(wall, icicle => Assert.Equal(2, icicle.GetComponent<IcicleWall>().currentIcicleHP));

        FightIce(boss, () => boss.currentHealth == 3);
        Engine.Run(0.5f);
        Assert.True(boss.inPhaseThree);
        Assert.Equal((boss.startWaitingTime - 2, boss.phaseThreeThornCount, boss.red), (boss.waitingTime, boss.currentThornCount, boss.renderer.color));
        Assert.All(wall, icicle => Assert.Equal(3, icicle.GetComponent<IcicleWall>().currentIcicleHP));

        FightIce(boss, () => boss.currentHealth == 0);
        Assert.Equal(3, Player.currentHP);
        Assert.False(boss.audio.isPlaying);
        Engine.Run(2);
        AssertWon(boss.gameObject, boss.dungeonBlock, TitanManager.instance.runeManager.iceRune, start);
    }

    [Fact]
    public void StoneBossTakesNoHitWhileInvincibleOrBeforeItsIntroEnds()
    {
        Play.Load(3);
        StoneBossFight boss = Play.Find<StoneBossFight>();
        // A 3 s invincibility makes the second and third hits below land on either side of its
        // end.
        boss.invincibleTimer = 3;
        // Standing below the stone boss before its fight, a shot does no harm.
        FaceUpAt(-100, 6.9f);
        ShootAndPull();
        Assert.Equal(5, boss.bossCurrentHP);
        Play.Teleport(new Vector3(-100, 2, 0));
        // Into the trigger and back under the boss: 1 s into the intro a shot is still ignored,
        // and 2.1 s later one lands.
        Play.Teleport(new Vector3(-100, 6.94f, 0));
        Engine.Run(1);
        ShootAndPull();
        Assert.Equal(5, boss.bossCurrentHP);
        Engine.Run(1.1f);
        ShootAndPull();
        Assert.Equal(4, boss.bossCurrentHP);
        // About 1.4 s after the hit, still inside the 3 s window, so hp stays 4. The next shot,
        // roughly 3.5 s after the hit, takes it to 3.
        Engine.Run(1.1f);
        ShootAndPull();
        Assert.Equal(4, boss.bossCurrentHP);
        Engine.Run(1.8f);
        ShootAndPull();
        Assert.Equal(3, boss.bossCurrentHP);
    }

    [Fact]
    public void EachPhaseStartsOnce()
    {
        Play.Load(3);
        StoneBossFight stone = Play.Find<StoneBossFight>();
        Play.Teleport(new Vector3(-100, 2, 0));
        stone.bossCurrentHP = 2;
        Engine.Run(1);
        // The boss lands one unit above the player's new spot and starts phase 2 because hp was
        // already 2.
        Play.Teleport(new Vector3(-97, 2, 0));
        Engine.Run(3);
        Assert.True(stone.isPhase2);
        Assert.True(stone.transform.position == new Vector3(-97, 3, 0));

        IceBossFight ice = Play.Find<IceBossFight>();
        ice.currentHealth = 7;
        FaceUpAt(100, 8);
        // With health set to 7, shot one gives 6, phase two and a wait of 4. Shot two gives 5 and
        // the wait stays 4, so phase two did not run again. Health is then set to 4; shot three
        // gives 3, phase three and a wait of 3, and shot four gives 2 with the wait still 3.
        float[] waits = { 4, 4, 3, 3 };
        for (int i = 0; i < 4; i++)
        {
            if (i == 2)
            {
                ice.currentHealth = 4;
            }
            Play.Hold(KeyCode.E, 0.1f);
            Engine.Run(1.2f);
            Assert.Equal(waits[i], ice.waitingTime);
        }
        Assert.Equal(2, ice.currentHealth);
        Assert.Equal(ice.phaseThreeThornCount, ice.currentThornCount);
    }

    [Fact]
    public void PlayerDeathMidFightResetsBothFights()
    {
        Play.Load(3);
        StoneBossFight stone = Play.Find<StoneBossFight>();
        IceBossFight ice = Play.Find<IceBossFight>();
        Play.Teleport(new Vector3(100, 2, 0));
        ice.currentHealth = 7;
        FaceUpAt(100, 8);
        Play.Hold(KeyCode.E, 0.1f);
        Engine.Run(1);
        Play.Teleport(new Vector3(-100, 2, 0));
        stone.bossCurrentHP = 2;
        Engine.Run(3.5f);
        // Both fights are mid-phase, their blocks closed and thorns out, before the death.
        Assert.True(ice.inPhaseTwo && stone.isPhase2 && ice.dungeonBlock.activeSelf && stone.entranceBlock.activeSelf);
        Assert.NotEmpty(Thorns);

        Player.currentHP = 1;
        // With one heart left, a short walk up and 0.3 s end with the player respawned at the
        // origin.
        Play.Move(0, 1, 0.3f);
        Engine.Run(0.3f);
        Assert.True(At == Vector3.zero);
        Assert.Equal(3, Player.currentHP);
        // Stone goes back to 5 hp and its starting spot; ice goes back to 8 health, a wait of 5,
        // icicles with 1 hp and the starting slow.
        Assert.Equal((5, false, false), (stone.bossCurrentHP, stone.isPhase2, stone.entranceBlock.activeSelf));
        Assert.True(stone.transform.position == new Vector3(-100, 8, 0));
        Assert.Equal((8, false, 5f, false), (ice.currentHealth, ice.inPhaseTwo, ice.waitingTime, ice.dungeonBlock.activeSelf));
        Assert.Equal(ice.startSlow, Player.slowedSpeed);
        Assert.Empty(Thorns);
        Assert.All(ice.icicleWall.icicles, icicle => Assert.Equal(1, icicle.GetComponent<IcicleWall>().currentIcicleHP));
    }
}
