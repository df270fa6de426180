/*
 * Checks the player in scene 3: movement and dodging, the bow's shoot and pull-back cycle and its
 * cooldown, heart loss and hit invincibility, respawn after three hits, the dungeon entrance fade
 * and the slow zone. The static properties query the controller, arrows and blackout alpha again
 * on each read. Thorn places the ice boss's thorn prefab wherever a test needs a hazard. Each test
 * loads the scene itself.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitanPlayerTests
{
    /// <summary>
    /// Built with 255 components, the form these tests compare against the hearts' and sprite's
    /// colors.
    /// </summary>
    static readonly Color Cyan = new Color(0, 255, 255, 255);
    static readonly Color White = new Color(255, 255, 255, 255);

    static Titan_PlayerController Controller => Play.Find<Titan_PlayerController>();
    static Vector3 PlayerPosition => Controller.transform.position;
    static Arrow[] Arrows => Object.FindObjectsOfType<Arrow>();
    static float BlackOutAlpha => TitanManager.instance.fadeManager.blackOutSquare.GetComponent<Image>().color.a;

    static GameObject Thorn(Vector3 position)
    {
        // Copies the prefab held by IceBossFight, so a hazard appears without starting the ice
        // fight.
        return Object.Instantiate(Play.Find<IceBossFight>().iceThornPrefab, position, Quaternion.identity);
    }

    [Fact]
    public void AxesMoveThePlayerAndSpaceWhileMovingDodges()
    {
        Play.Load(3);
        Titan_PlayerController controller = Controller;
        Play.Move(1, 0, 0.5f);
        // Half a second moving right ends at x 1.
        Assert.Equal(1f, PlayerPosition.x, 3);

        Engine.SetAxis("Horizontal", 1);
        Play.Press(KeyCode.Space);
        float start = PlayerPosition.x;
        Engine.Run(controller.BASE_DODGE_TIME - 0.2f);
        // Distance covered equals dodgingSpeed times the time run, checked 0.2 s before the dodge
        // ends while invincibility turns the hearts and the sprite cyan.
        Assert.Equal(controller.dodgingSpeed * (controller.BASE_DODGE_TIME - 0.2f), PlayerPosition.x - start, 2);
        Assert.True(controller.invincible);
        Assert.All(Play.Find<HealthUI>().hearts, heart => Assert.Equal(Cyan, heart.color));
        Assert.Equal(Cyan, Play.Find<Titan_Player>().renderer.color);

        Engine.Run(0.2f);
        Engine.SetAxis("Horizontal", 0);
        Assert.False(controller.dodging);
        Assert.False(controller.invincible);
        Assert.Equal(controller.BASE_MOVEMENT_SPEED, controller.movementSpeed);
        // Ending the dodge restores the base speed, puts the cooldown at its base value and turns
        // the colors back to white.
        Assert.Equal(controller.BASE_DODGE_CD, controller.dodgeCD, 1);
        Assert.All(Play.Find<HealthUI>().hearts, heart => Assert.Equal(White, heart.color));
        Assert.Equal(White, Play.Find<Titan_Player>().renderer.color);
    }

    [Fact]
    public void BowAimsShootsPullsBackPicksUpAndShootsAgain()
    {
        Play.Load(3);
        Titan_PlayerController controller = Controller;
        Play.Move(0, 1, 0.1f);
        Engine.SetKey(KeyCode.E, true);
        // Holding E slows the player to aiming speed within five steps.
        Engine.Step(5);
        Assert.Equal(controller.aimingMovementSpeed, controller.movementSpeed);

        Engine.SetKey(KeyCode.E, false);
        Engine.Step();
        Arrow arrow = Arrows.Single();
        // Releasing E fires one arrow 0.75 units ahead of the player, moving up at the base arrow
        // speed.
        Assert.True(arrow.transform.position == PlayerPosition + new Vector3(0, 0.75f, 0));
        Assert.True(arrow.GetComponent<Rigidbody2D>().velocity == new Vector2(0, controller.BASE_ARROW_SPEED));
        Assert.Equal(controller.BASE_MOVEMENT_SPEED, controller.movementSpeed);
        Engine.Run(0.5f);
        Assert.Equal(1.25f, arrow.transform.position.y - PlayerPosition.y, 2);

        float pullSpeed = controller.arrowPullbackSpeed;
        // Holding E again turns the arrow, speeds up the pull and brings the arrow closer. It is
        // destroyed within six more steps.
        Engine.SetKey(KeyCode.E, true);
        Engine.Step(2);
        Assert.Equal(-90f, arrow.transform.rotation.eulerAngles.z, 3);
        Assert.True(arrow.transform.position.y - PlayerPosition.y < 1.1f);
        Assert.True(controller.arrowPullbackSpeed > pullSpeed);
        Engine.Step(6);
        Assert.True(arrow == null);
        Assert.Empty(Arrows);
        Engine.SetKey(KeyCode.E, false);

        Engine.Run(1);
        // After a second's cooldown the bow fires again.
        Play.Hold(KeyCode.E, 0.3f);
        Arrow second = Arrows.Single();
        Engine.Run(0.5f);
        Assert.Equal(1.25f, second.transform.position.y - PlayerPosition.y, 2);
    }

    [Fact]
    public void ThreeHitsRespawnThePlayerWithFullHeartsAndResetTheFight()
    {
        Play.Load(3);
        Titan_Player hunter = Play.Find<Titan_Player>();
        HealthUI hearts = Play.Find<HealthUI>();
        RespawnManager respawn = Play.Find<RespawnManager>();
        AudioSource music = Play.Find<AudioSource>();
        Play.Teleport(new Vector3(-100, 2, 0));
        Assert.True(respawn.stoneBoss.fighting);
        Assert.Equal("StoneTheme", music.clip.name);

        // Walking right 0.2 s from the arena start hits the thorn and empties the last heart.
        Vector3 thorn = Thorn(new Vector3(-99, 2, 0)).transform.position;
        Play.Move(1, 0, 0.2f);
        Assert.Equal(2, hunter.currentHP);
        Assert.Equal(new[] { hearts.fullHeart, hearts.fullHeart, hearts.emptyHeart }, hearts.hearts.Select(h => h.sprite));

        // Stepping off and waiting out hitInvincibleTime before stepping back makes each touch
        // count; the third touch respawns the player.
        Play.Teleport(new Vector3(-101, 2, 0));
        Engine.Run(hunter.hitInvincibleTime);
        Play.Teleport(thorn);
        Assert.Equal(new[] { hearts.fullHeart, hearts.emptyHeart, hearts.emptyHeart }, hearts.hearts.Select(h => h.sprite));

        Play.Teleport(new Vector3(-101, 2, 0));
        Engine.Run(hunter.hitInvincibleTime);
        Play.Teleport(thorn);
        Engine.Run(0.2f);
        // After respawn the player is at the origin behind the fade, with 3 hp and full hearts.
        // The main theme plays again, and the stone fight is over with its block open.
        Assert.True(PlayerPosition == Vector3.zero);
        Assert.True(BlackOutAlpha > 0.5f);
        Assert.Equal(3, hunter.currentHP);
        Assert.All(hearts.hearts, heart => Assert.Same(hearts.fullHeart, heart.sprite));
        Assert.Equal("TitanTheme", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.True(music.GetComponent<Animator>().GetBool("playing"));
        Assert.False(respawn.stoneBoss.fighting);
        Assert.False(respawn.stoneBoss.entranceBlock.activeSelf);
    }

    [Fact]
    public void DungeonEntranceTakesThePlayerInAndOutBehindTheFade()
    {
        Play.Load(3);
        AudioSource music = Play.Find<AudioSource>();
        Animator musicAnim = music.GetComponent<Animator>();
        Play.Move(0, 1, 0.1f);
        Play.Hold(KeyCode.E, 0.3f);
        Assert.Single(Arrows);

        // Walking left through the entrance puts the player at (-100, 0, 0) behind the fade,
        // removes the arrow and stops the music animator.
        Play.Move(-1, 0, 2.7f);
        Engine.Run(0.2f);
        Assert.True(PlayerPosition == new Vector3(-100, 0, 0));
        Assert.True(BlackOutAlpha > 0.5f);
        Assert.Empty(Arrows);
        Assert.False(musicAnim.GetBool("playing"));

        // Walking down out of the dungeon returns the player to (-4.5, 0, 0) with the main theme
        // playing.
        Play.Move(0, -1, 1.2f);
        Engine.Run(0.2f);
        Assert.True(PlayerPosition == new Vector3(-4.5f, 0, 0));
        Assert.True(BlackOutAlpha > 0.5f);
        Assert.Equal("TitanTheme", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.True(musicAnim.GetBool("playing"));
    }

    [Fact]
    public void NoHeartIsLostWhileDodgingOrDuringHitInvincibility()
    {
        Play.Load(3);
        Titan_Player hunter = Play.Find<Titan_Player>();
        // Dodging right across the thorn at x 2 costs no heart.
        Thorn(new Vector3(2, 0, 0));
        Engine.SetAxis("Horizontal", 1);
        Play.Press(KeyCode.Space);
        Engine.Run(0.5f);
        Engine.SetAxis("Horizontal", 0);
        Assert.True(PlayerPosition.x > 2);
        Assert.Equal(3, hunter.currentHP);

        Engine.Run(1);
        // Two touches in a row cost one heart; the second falls inside hit invincibility, so the
        // middle heart stays full.
        Play.Teleport(Vector3.zero);
        Play.Teleport(new Vector3(2, 0, 0));
        Assert.Equal(2, hunter.currentHP);
        Play.Teleport(Vector3.zero);
        Play.Teleport(new Vector3(2, 0, 0));
        Assert.Equal(2, hunter.currentHP);
        Assert.Same(Play.Find<HealthUI>().fullHeart, Play.Find<HealthUI>().hearts[1].sprite);
    }

    [Fact]
    public void NoDodgeStandingStillOrDuringTheCooldown()
    {
        Play.Load(3);
        Titan_PlayerController controller = Controller;
        // Space with no axis held starts no dodge.
        Play.Press(KeyCode.Space);
        Assert.False(controller.dodging);

        Engine.SetAxis("Horizontal", 1);
        Play.Press(KeyCode.Space);
        Assert.True(controller.dodging);
        Engine.Run(controller.BASE_DODGE_TIME);
        // Right after a dodge the cooldown blocks a new one and the speed is back to base. After
        // BASE_DODGE_CD another dodge starts.
        Play.Press(KeyCode.Space);
        Assert.False(controller.dodging);
        Assert.Equal(controller.BASE_MOVEMENT_SPEED, controller.movementSpeed);

        Engine.Run(controller.BASE_DODGE_CD);
        Play.Press(KeyCode.Space);
        Assert.True(controller.dodging);
    }

    [Fact]
    public void NoShotWhileTheArrowIsOutOrCoolingDown()
    {
        Play.Load(3);
        Titan_PlayerController controller = Controller;
        Play.Move(0, 1, 0.1f);
        Play.Hold(KeyCode.E, 0.3f);
        Engine.Run(0.5f);
        // A short tap of E while the arrow is out fires no second arrow.
        Play.Hold(KeyCode.E, 0.04f);
        Assert.Single(Arrows);
        Assert.Equal(controller.BASE_MOVEMENT_SPEED, controller.movementSpeed);

        // Walking up to the arrow removes it, and an immediate hold fires nothing; only after
        // another second does a shot go out.
        Play.Move(0, 1, 0.5f);
        Assert.Empty(Arrows);
        Play.Hold(KeyCode.E, 0.3f);
        Assert.Empty(Arrows);
        Assert.Equal(controller.BASE_MOVEMENT_SPEED, controller.movementSpeed);

        Engine.Run(1);
        Play.Hold(KeyCode.E, 0.3f);
        Assert.Single(Arrows);
    }

    [Fact]
    public void SlowZoneScalesTheSpeedUntilThePlayerLeavesIt()
    {
        Play.Load(3);
        Titan_PlayerController controller = Controller;
        Object.Instantiate(Play.Find<IceBossFight>().slowCirclePrefab, Vector3.zero, Quaternion.identity);
        Engine.Step();
        // The slow circle multiplies the base speed by the player's slowedSpeed. Half a second of
        // movement covers half that speed, and aiming speed is scaled by the same factor.
        float factor = Play.Find<Titan_Player>().slowedSpeed;
        float slowed = controller.BASE_MOVEMENT_SPEED * factor;
        Assert.Equal(slowed, controller.movementSpeed, 4);
        Play.Move(1, 0, 0.5f);
        Assert.Equal(slowed * 0.5f, PlayerPosition.x, 3);
        Engine.SetKey(KeyCode.E, true);
        Engine.Step(5);
        Assert.Equal(controller.aimingMovementSpeed * factor, controller.movementSpeed, 4);
        Engine.SetKey(KeyCode.E, false);
        Engine.Step();
        Assert.Equal(slowed, controller.movementSpeed, 4);

        // Five seconds later the speed is back to the base value.
        Engine.Run(5);
        Assert.Equal(controller.BASE_MOVEMENT_SPEED, controller.movementSpeed);
    }
}
