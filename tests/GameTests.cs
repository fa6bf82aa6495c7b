/*
 * Plays the host's scenes through keys and fixed 0.02-second frames and checks the resulting
 * positions, texts, flags and scene names. The engine state is static and shared: the live
 * objects, timers, input and pending scene. Tests therefore run one at a time, and each starts
 * through Load, which clears the surviving generator, registers the scenes again and steps one
 * frame. Tap turns a key into a press held for a number of frames followed by a release. Fall
 * drops a player onto the lower death strip.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the host's scenes as the program does and plays through keys and frames.
/// </summary>
public class GameTests {

    static void Load(string scene, bool platformSpawn = false)
    {
        // The PlatformGen singleton survives scene loads, so an earlier test's one goes first.
        foreach (PlatformGen generator in Object.FindObjectsOfType<PlatformGen>())
        {
            Object.Destroy(generator.gameObject);
        }
        // Registering again replaces the prefabs and scene builders by name, so the platformSpawn
        // of this test takes effect.
        Game.Register(platformSpawn);
        SceneManager.LoadScene(scene);
        // One frame loads the pending scene and runs its Awake and Start.
        Game.Wait(0.02f);
    }

    static GameObject Level(bool platformSpawn = false)
    {
        Load("Level01", platformSpawn);
        return GameObject.Find("Player1");
    }

    /// <summary>
    /// A press reads as down only in the next frame. After the hold, one more frame lets the
    /// release be seen as up.
    /// </summary>
    static void Tap(KeyCode key, float seconds = 0.02f)
    {
        Input.Press(key);
        Game.Wait(seconds);
        Input.Release(key);
        Game.Wait(0.02f);
    }

    static void Fall(GameObject player)
    {
        // At y -8 the box spans -8.5 to -7.5 and meets DeathBottom's top edge at -8.5 within the
        // 0.01 contact margin. Two frames then let the hit be handled.
        player.transform.position = new Vector3(0, -8, 0);
        Game.Wait(0.04f);
    }

    [Fact]
    public void MenuButtonsLoadTheMatchAndGoBack()
    {
        Load("Start");
        Game.Click("LoadGame");
        Game.Wait(0.02f);
        Assert.Equal("Level01", SceneManager.activeSceneName);
        Assert.NotNull(GameObject.Find("Player1"));
        Assert.NotNull(GameObject.Find("Player2"));

        Load("P1Win");
        Game.Click("Restart");
        Game.Wait(0.02f);
        Assert.Equal("Start", SceneManager.activeSceneName);
    }

    [Fact]
    public void WalkingMovesAndTurnsThePlayer()
    {
        Transform player = Level().transform;
        // Holding D for 15 frames must carry the player from x -2 past -1.
        Tap(KeyCode.D, 0.3f);
        float x = player.position.x;
        Assert.True(x > -1);

        Tap(KeyCode.A, 0.3f);
        Assert.True(player.position.x < x - 1);
        // EndPoint sits at local x 2, so finding it left of the player shows that the x scale
        // turned negative.
        Assert.True(player.Find("EndPoint").position.x < player.position.x);
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        GameObject player = Level();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Tap(KeyCode.W);
        Game.Wait(0.2f);
        float rising = body.velocity.y;
        // The player started at y 1, so it has risen more than a unit.
        Assert.True(player.transform.position.y > 2);

        Tap(KeyCode.W);
        // A second W in mid-air adds nothing, and gravity keeps lowering the vertical speed.
        Assert.True(body.velocity.y < rising);
    }

    [Fact]
    public void RidesWhatItStandsOnOnlyWhileGrounded()
    {
        Transform player = Level().transform;
        Game.Wait(0.1f);
        // Standing on Ground makes Ground the player's parent, so the player is carried with it.
        Assert.Equal(GameObject.Find("Ground").transform, player.parent);

        Tap(KeyCode.W);
        Game.Wait(0.2f);
        Assert.Null(player.parent);
    }

    [Fact]
    public void ThrowsOneSnowballTheWayItFacesAfterTheAttack()
    {
        Animator animator = Level().GetComponent<Animator>();
        Tap(KeyCode.A);
        Tap(KeyCode.S);
        Assert.True(animator.GetBool("isAttacking"));
        Tap(KeyCode.S);
        Game.Wait(0.4f);
        Assert.False(animator.GetBool("isAttacking"));
        Assert.Equal("Stand", animator.state);

        GameObject ball = GameObject.FindGameObjectsWithTag("Snowball").Single();
        Assert.Equal("Player1", ball.GetComponent<MoveSnowball>().owner);
        float x = ball.transform.position.x;
        Game.Wait(2.7f);
        // The player faced left after A, so the ball travels left more than 10 units in 2.7
        // seconds.
        Assert.True(ball.transform.position.x < x - 10);
        Game.Wait(0.3f);
        // A destroyed object compares equal to null.
        Assert.True(ball == null);
    }

    [Fact]
    public void ASnowballFreezesTheOtherPlayerOnly()
    {
        Level();
        GameObject player2 = GameObject.Find("Player2");
        PlayerController controller = player2.GetComponent<PlayerController>();
        Tap(KeyCode.S);
        Game.Wait(0.6f);
        Assert.True(controller.isFrozen);
        Assert.True(player2.GetComponent<Animator>().GetBool("isFrozen"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Snowball"));

        Tap(KeyCode.LeftArrow, 0.5f);
        // The frozen Player2 ignores LeftArrow and stays at x 2 to two decimals.
        Assert.Equal(2, player2.transform.position.x, 2);
        Game.Wait(1.5f);
        Assert.False(controller.isFrozen);

        // Instantiating a prefab component returns the clone's component. The ball starts at x 4
        // and heads toward Player2 at x 2, but it is Player2's own ball, so it must neither freeze
        // Player2 nor be destroyed.
        MoveSnowball own = Object.Instantiate(((GameObject)Resources.Load("Snowball")).GetComponent<MoveSnowball>(), new Vector3(4, 1, 0), Quaternion.identity);
        own.owner = "Player2";
        own.direction = Vector3.left;
        Game.Wait(0.2f);
        Assert.False(controller.isFrozen);
        Assert.True(own != null);
    }

    [Fact]
    public void ADeadlyEdgeTakesALifeAndRespawns()
    {
        GameObject player = Level(true);
        Text lives = GameObject.Find("P1Lives").GetComponent<Text>();
        Input.Press(KeyCode.A);
        // A is held for at most 500 frames, that is 10 seconds, until a life is gone.
        for (int frame = 0; frame < 500 && lives.text == "Lives: 3"; frame++)
        {
            Game.Wait(0.02f);
        }
        Assert.Equal("Lives: 2", lives.text);
        Assert.InRange(player.transform.position.y, 2.9f, 3f);
        Assert.InRange(player.transform.position.x, -3f, 3f);
        Input.Release(KeyCode.A);
    }

    [Fact]
    public void AHitWithinTwoSecondsOfALostLifeCostsNothing()
    {
        GameObject player = Level(true);
        Text lives = GameObject.Find("P1Lives").GetComponent<Text>();
        Fall(player);
        Game.Wait(1.5f);
        // Only about 1.5 seconds have passed since the first loss, so this fall costs nothing.
        Fall(player);
        Assert.Equal("Lives: 2", lives.text);
        Assert.Equal("Level01", SceneManager.activeSceneName);

        Game.Wait(0.5f);
        // About two seconds have now passed since the first loss, so this fall takes a life.
        Fall(player);
        Assert.Equal("Lives: 1", lives.text);
    }

    [Fact]
    public void LosingTheLastLifeLoadsTheOtherPlayersWin()
    {
        foreach ((string player, string win) in new[] { ("Player1", "P2Win"), ("Player2", "P1Win") })
        {
            Level(true);
            // Four falls, each 2.1 seconds apart so no fall lands within two seconds of the last
            // loss, use up all three lives.
            for (int life = 3; life >= 0; life--)
            {
                Game.Wait(2.1f);
                Fall(GameObject.Find(player));
            }
            Assert.Equal(win, SceneManager.activeSceneName);
        }
    }

    [Fact]
    public void TheBannerShowsWhenTheKeysAreShuffled()
    {
        GameObject banner = Level(true).GetComponent<PlayerMovement>().SwitchBanner;
        // The banner stays hidden through 14.9 seconds, shows by 15.1 and is hidden again by 15.8.
        Game.Wait(14.9f);
        Assert.False(banner.activeSelf);
        Game.Wait(0.2f);
        Assert.True(banner.activeSelf);
        Game.Wait(0.7f);
        Assert.False(banner.activeSelf);
    }

    [Theory]
    [InlineData(false, -5, 4, 14.99f)]
    [InlineData(true, -6, 5, -14.99f)]
    public void PlatformsSpawnAtLowerSpawnMoveAndGoPastTheEdge(bool platformSpawn, int minX, int maxX, float nearEdge)
    {
        // With PlatformGen the platform spawns at x from -5 to 4 and rises; with PlatformSpawn it
        // spawns at x from -6 to 5 and does not rise. nearEdge puts it just inside the edge it
        // moves toward, so one more frame takes it past the edge and destroys it.
        Level(platformSpawn);
        Transform platform = GameObject.FindGameObjectsWithTag("Platform").Single().transform;
        Assert.Equal(-6, platform.position.y);
        Assert.InRange(platform.position.x, minX, maxX);
        Game.Wait(0.5f);
        Assert.Equal(nearEdge > 0, platform.position.y > -6);

        platform.position = new Vector3(0, nearEdge, 0);
        Game.Wait(0.02f);
        Assert.True(platform == null);
    }

    [Fact]
    public void ARisingPlatformTurnsBackAfterTenSeconds()
    {
        Level();
        // Destroying the generator stops new platforms, so exactly one platform exists.
        Object.Destroy(PlatformGen.PGen);
        Transform platform = GameObject.FindGameObjectsWithTag("Platform").Single().transform;
        Game.Wait(10.1f);
        float y = platform.position.y;
        Game.Wait(0.1f);
        Assert.True(platform.position.y < y);
    }
}
