/*
 * Plays the real menu and level through Scenes and Play. A test enters the level with Play.Level,
 * moves with key words or single Host.Step frames, then checks the player, barrier, bullets,
 * sounds, music and camera colour. Each key press moves one tile, so positions are compared with
 * Play.At grid points. Space lays the barrier one tile below the player. Standing beside the laid
 * barrier with enough X points, space picks it up again, which also opens the end trigger. Later
 * tests cover blocked steps, counting rules, real-time bullets, the walk to the credits, and the
 * FunctionsScript helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    [Fact]
    public void SpaceInTheMenuLoadsTheLevel()
    {
        // Scenes.Start opens the menu. One Space press replaces it with the Level scene, so the
        // menu object is gone and PlayerMaster exists.
        Scenes.Start();
        Assert.NotNull(GameObject.Find("Menu"));
        Scenes.Press(KeyCode.Space);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Menu"));
        Assert.NotNull(GameObject.Find("PlayerMaster"));
    }

    [Fact]
    public void AnArrowStepsOneTileLeavingATrailAndASound()
    {
        var player = Play.Level();
        // One frame with the right arrow held moves the player a whole tile, to (1, 0). It also
        // leaves a trail on the tile just left and creates one step sound object.
        Host.Step(Scenes.FrameTime, KeyCode.RightArrow);
        Assert.Equal(Play.At(1, 0), player.transform.position);
        Assert.StartsWith("Step", Assert.Single(Object.FindObjectsOfType<SFXManager>()).gameObject.name);
        var trail = Assert.Single(Object.FindObjectsOfType<PlayerTrail>());
        Assert.Equal(Play.At(0, 0), trail.transform.position);
        // The sound object is gone within 0.9 s. The trail stays until it receives its Destroy
        // message, then disappears after one frame.
        Scenes.Wait(0.9f);
        Assert.Empty(Object.FindObjectsOfType<SFXManager>());
        trail.gameObject.SendMessage("Destroy");
        Host.Step(Scenes.FrameTime);
        Assert.Empty(Object.FindObjectsOfType<PlayerTrail>());
        // The follow-up text stays hidden after the first move. The second move brings countMove
        // to 2, sets the tutorial's out flag and shows that text. The camera follows to x 2 and
        // keeps z at -10.
        Assert.False(player.textAfterFirstMove.activeSelf);
        Play.Walk("right");
        Assert.Equal(2, player.countMove);
        Assert.True(player.tutoMove.GetBool("out"));
        Assert.True(player.textAfterFirstMove.activeSelf);
        Assert.Equal(new Vector3(2, 0, -10), player.cam.transform.position);
    }

    [Fact]
    public void SpaceLaysTheBarrierWhereItIsAndItBlocks()
    {
        var player = Play.Level();
        // Space at (1, 0) lays the barrier there. Laying resets countMove to 0, switches to the
        // grey background and starts the laid track.
        Play.Walk("right space");
        Assert.False(player.isHoldingBarrier);
        Assert.Equal(0, player.countMove);
        Assert.Equal(new Color(0.29f, 0.28f, 0.31f), player.cam.backgroundColor);
        Play.Walk("right");
        Assert.Equal(Play.At(1, -1), player.barrierTransf.position);
        // From (2, 0), left reaches (1, 0). Down is then refused because the barrier sits at (1,
        // -1).
        Play.Walk("left down");
        Assert.Equal(Play.At(1, 0), player.transform.position);
        Assert.True(Scenes.music.laid.isPlaying);
        Assert.False(Scenes.music.tied.isPlaying);
    }

    [Fact]
    public void WalkingOntoAnXPointCountsIt()
    {
        var player = Play.Level();
        // Lays the barrier, then three right moves end at (3, 0), where an X point sits. One empty
        // frame passes before the count, the sound, the explosion flag and the counter text are
        // checked.
        Play.Walk("space right right");
        Host.Step(Scenes.FrameTime, KeyCode.RightArrow);
        Host.Step(Scenes.FrameTime);
        Assert.Equal(1, player.countX);
        Assert.Contains(Object.FindObjectsOfType<SFXManager>(), sound => sound.gameObject.name == "APointSound");
        Assert.True(Object.FindObjectsOfType<XTrigger>().Single(x => x.transform.position.Equals(Play.At(3, 0))).aPointAnim.GetBool("explo"));
        Assert.Equal("1", Scenes.counter.text);
    }

    [Fact]
    public void WithEnoughPointsSpaceNextToTheBarrierPicksItUp()
    {
        var player = Play.Level();
        // Play.CollectX gathers every point and ends at (3, -1). The bullet placed at (5, 1)
        // checks that picking up the barrier removes bullets already in the scene.
        Play.Walk(Play.CollectX);
        Assert.Equal("Can Grab Barrier", Scenes.counter.text);
        Object.Instantiate(player.bulletObj, Play.At(5, 1), default);
        // Two left moves reach (1, -1), beside the barrier that CollectX's first space laid at (0,
        // -1).
        Play.Walk("left left space");
        Assert.True(player.isHoldingBarrier);
        Assert.Same(player.transform, player.barrierTransf.parent);
        Assert.True(player.EndTrigger.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Assert.Equal(new Color(0.53f, 0.81f, 0.92f), player.cam.backgroundColor);
        // Tied starts at once. Laid keeps playing briefly and has stopped 0.2 s later, which
        // matches the crossfade.
        Assert.True(Scenes.music.tied.isPlaying);
        Scenes.Wait(0.2f);
        Assert.False(Scenes.music.laid.isPlaying);
        // Laying the barrier again while holding it turns on the end border collider and hides the
        // end trigger.
        Play.Walk("space");
        Assert.False(player.isHoldingBarrier);
        Assert.True(player.EndBorderCollider.activeSelf);
        Assert.False(player.EndTrigger.activeSelf);
    }

    [Fact]
    public void TheStarterFiresABulletThatPutsTheBarrierBackOnAHitPlayer()
    {
        var player = Play.Level();
        var hits = 0;
        player.HittedByBullet.AddListener(() => hits++);
        // Lays the barrier, then walks up and right until the starter's step flag is set.
        Play.Walk("space up right right right");
        Assert.True(Object.FindObjectsOfType<BulletStarter>()[0].anim.GetBool("step"));
        // Turn-based: the bullet waits at the fire point until the player steps.
        Assert.Equal(Play.At(5, 1), Assert.Single(Object.FindObjectsOfType<Bullet>()).transform.position);
        // This step brings the bullet to the player. HittedByBullet fires once, countMove resets
        // and the barrier returns to the player's hands. The background turns red, noise alpha
        // jumps to 1 and the bullet is removed.
        Play.Walk("right");
        Assert.Equal(1, hits);
        Assert.Equal(1, player.countHitByBullet);
        Assert.Equal(0, player.countMove);
        Assert.True(player.isHoldingBarrier);
        Assert.Same(player.transform, player.barrierTransf.parent);
        Assert.Equal(new Color(1, 0, 0), player.cam.backgroundColor);
        Assert.Equal(1, player.noiseRender.color.a);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void TheEndTriggerWalksThePlayerOutToTheCredits()
    {
        var player = Play.Level();
        // Collects the points, picks up the barrier and walks on. The held arrow frame and one
        // empty frame then take control away from the player.
        Play.Walk(Play.CollectX + " left left space up right right right right");
        Host.Step(Scenes.FrameTime, KeyCode.RightArrow);
        Host.Step(Scenes.FrameTime);
        Assert.False(player.canMove);
        // Counts frames until the player's position changes. The cap of 30 makes a stalled walk
        // fail the assert instead of looping forever.
        int FramesToNextStep()
        {
            var from = player.transform.position;
            int frames = 0;
            for (; frames < 30 && player.transform.position.Equals(from); frames++)
                Host.Step(Scenes.FrameTime);
            return frames;
        }
        // The first call only waits for the next automatic step. The second call therefore
        // measures a whole interval, 11 frames.
        FramesToNextStep();
        Assert.Equal(11, FramesToNextStep());
        Assert.Equal(Play.At(8, 0), player.transform.position);
        // One frame after the player reaches (8, 0), the credits show. Within the next 43 s a line
        // containing that position in Vector3 format is printed.
        Host.Step(Scenes.FrameTime);
        Assert.True(Scenes.credits.activeSelf);
        Assert.Contains("(8.00, 0.00, 0.00)", Play.Log(() => Scenes.Wait(43)));
    }

    [Fact]
    public void RestartLevelStartsTheLevelOverAndQuitAppQuits()
    {
        var player = Play.Level();
        Play.Walk("right");
        var functions = Object.FindObjectsOfType<FunctionsScript>()[0];
        // QuitApp sets the host's quit flag. The flag is cleared again before RestartLevel so it
        // does not carry over.
        functions.QuitApp();
        Assert.True(Host.quit);
        Host.quit = false;
        // After one frame RestartLevel has reloaded build index 1, with a new player back at (0,
        // 0).
        functions.RestartLevel();
        Host.Step(Scenes.FrameTime);
        Assert.NotSame(player, Scenes.player);
        Assert.Equal(Play.At(0, 0), Scenes.player.transform.position);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void FunctionsScriptHelpersActOnThePlayerAndTheirObjects()
    {
        var player = Play.Level();
        var functions = Object.FindObjectsOfType<FunctionsScript>()[0];
        // step is set first so that EndBulletStarterAnim can be seen clearing it.
        functions.anim.SetBool("step", true);
        functions.AddHit();
        functions.AddCountLetGoBarrier();
        // PlayClickSFX and SpawnObj with the click prefab each create one object named Click,
        // which gives the count of two.
        functions.PlayClickSFX();
        functions.SpawnObj(player.sfxClickObj);
        functions.ShowObject();
        functions.ShowCredits();
        functions.CameraStart();
        functions.CameraEnd();
        functions.ExitCredits();
        functions.EndTutorialMove();
        functions.EndTutorialSpace();
        functions.EndBulletStarterAnim();
        Host.Step(Scenes.FrameTime);
        Assert.Equal(1, player.countHitByBullet);
        Assert.Equal(1, player.countLetGoBarrier);
        Assert.Equal(2, Object.FindObjectsOfType<SFXManager>().Count(sound => sound.gameObject.name == "Click"));
        Assert.True(functions.objToShow.activeSelf);
        Assert.True(functions.credits.activeSelf);
        Assert.True(functions.camAnim.GetBool("start") && functions.camAnim.GetBool("end"));
        Assert.True(functions.creditsAnim.GetBool("out") && functions.tutoMoveAnim.GetBool("out") && functions.anim.GetBool("out"));
        Assert.False(functions.anim.GetBool("step"));
        // The Disable message deactivates the object the FunctionsScript is on.
        functions.gameObject.SendMessage("Disable");
        Assert.False(functions.gameObject.activeSelf);
    }

    [Fact]
    public void AStepIntoAWallOrThatWouldPushTheCarriedBarrierIntoOneIsBlocked()
    {
        var player = Play.Level();
        // The player starts out carrying the barrier. Left runs into a wall, and down would push
        // the barrier into one, so neither counts as a move or leaves a trail.
        Play.Walk("left down");
        Assert.Equal(Play.At(0, 0), player.transform.position);
        Assert.Equal(0, player.countMove);
        Assert.Empty(Object.FindObjectsOfType<PlayerTrail>());
    }

    [Fact]
    public void TheBarrierStaysLaidWithTooFewPointsOrADiagonalAway()
    {
        var player = Play.Level();
        // With no points collected, the second space leaves the barrier laid.
        Play.Walk("space space");
        Assert.False(player.isHoldingBarrier);
        // Even with countX forced to countXEnd, space at (1, 0) is refused, because the barrier at
        // (0, -1) is only diagonal to it.
        player.countX = player.countXEnd;
        Play.Walk("right space");
        Assert.False(player.isHoldingBarrier);
    }

    [Fact]
    public void AnXPointCountsOnce()
    {
        var player = Play.Level();
        // Returning to (3, 0) after stepping off does not count its X point again.
        Play.Walk("space right right right left right");
        Assert.Equal(1, player.countX);
    }

    [Fact]
    public void RealTimeBulletsFlyAlongTheFirePointsRight()
    {
        var player = Play.Level();
        // With turnBased off, the bullet gets a velocity of -20 on x instead of waiting at the
        // fire point.
        player.turnBased = false;
        Play.Walk("space up right right");
        Host.Step(Scenes.FrameTime, KeyCode.RightArrow);
        Host.Step(Scenes.FrameTime);
        Assert.Equal(new Vector2(-20, 0), Assert.Single(Object.FindObjectsOfType<Bullet>()).rb.velocity);
    }

    [Fact]
    public void ABulletThatHitsAnObstacleIsDestroyed()
    {
        var player = Play.Level();
        // The bullet placed at (8, 1) is removed after a single player step, before any check
        // runs.
        Object.Instantiate(player.bulletObj, Play.At(8, 1), default);
        Play.Walk("right");
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }
}
