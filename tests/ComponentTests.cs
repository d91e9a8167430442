/*
 * Tests single components, each on an object that Play.Alone creates in an empty scene. A test
 * sets the fields a component reads, advances the engine clock with Host.Step or Scenes.Wait, and
 * then checks colours, volumes, positions and event counts. The two music tests share two helpers:
 * Music wires three fresh audio sources, and Playing lists the ones that are sounding. The
 * noise-pulse test is different: it enters the full level through Play.Level and moves the player
 * with key words.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void FadeoutFadesASpriteOutAndHidesIt()
    {
        var obj = Play.Alone();
        var fade = obj.AddComponent<Fadeout>();
        var sprite = obj.AddComponent<SpriteRenderer>();
        fade.whatToFadeOut = sprite;
        var faded = 0;
        fade.OnFadeOut.AddListener(() => faded++);
        // The fade-in runs for one quarter-second step first, so the fade-out below begins while
        // the component is already fading rather than from rest.
        fade.FadeIn();
        Host.Step(0.25f);
        fade.FadeOut();
        // Four quarter-second steps make one second. After them alpha is already zero but the
        // object is still active. Only the fifth step deactivates it and raises OnFadeOut, once.
        for (int i = 0; i < 4; i++)
            Host.Step(0.25f);
        Assert.Equal(0, sprite.color.a);
        Assert.True(obj.activeSelf);
        Host.Step(0.25f);
        Assert.False(obj.activeSelf);
        Assert.Equal(1, faded);
    }

    [Fact]
    public void FadeoutFadesAnImageInAndRejectsOtherTypes()
    {
        var obj = Play.Alone();
        var fade = obj.AddComponent<Fadeout>();
        var image = obj.AddComponent<RawImage>();
        image.color = new Color(1, 1, 1, 0);
        fade.whatToFadeOut = image;
        var shown = 0;
        fade.OnFadeIn.AddListener(() => shown++);
        // This test reverses the order of the first one and starts the image at alpha 0. Five
        // steps then bring alpha to 1, raise OnFadeIn once and leave the object active.
        fade.FadeOut();
        Host.Step(0.25f);
        fade.FadeIn();
        for (int i = 0; i < 5; i++)
            Host.Step(0.25f);
        Assert.Equal(1, image.color.a);
        Assert.Equal(1, shown);
        Assert.True(obj.activeSelf);
        // A Camera is neither a sprite nor an image, so FadeOut is expected to print a message.
        // Play.Log captures Console output only while the call runs.
        fade.whatToFadeOut = obj.AddComponent<Camera>();
        Assert.Contains("Invalid Object type", Play.Log(fade.FadeOut));
    }

    [Fact]
    public void FadeColorsBringsSpriteAndTilemapToTheTarget()
    {
        var obj = Play.Alone();
        var fade = obj.AddComponent<FadeColors>();
        fade.sr = obj.AddComponent<SpriteRenderer>();
        fade.tm = obj.AddComponent<Tilemap>();
        // Both renderers start at their default white. With a black target and a time of 1, half a
        // second gives 0.5 per channel, so the blend is linear.
        fade.targetColor = new Color(0, 0, 0);
        fade.time = 1;
        var ended = 0;
        fade.onEnd.AddListener(() => ended++);
        Host.Step(0.5f);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), fade.tm.color);
        // The second half-second lands both renderers exactly on the target and raises onEnd a
        // single time, not once per frame.
        Host.Step(0.5f);
        Assert.Equal(fade.targetColor, fade.sr.color);
        Assert.Equal(fade.targetColor, fade.tm.color);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void NoiseScalerCopiesTheParentsScale()
    {
        var scaler = Play.Alone().AddComponent<NoiseScaler>();
        scaler.parentObject = new GameObject("Parent").transform;
        scaler.childObject = new GameObject("Child").transform;
        scaler.parentObject.localScale = new Vector3(2, 3, 1);
        // A single frame is enough for the child's localScale to follow the parent's (2, 3, 1).
        Host.Step(Scenes.FrameTime);
        Assert.Equal(new Vector3(2, 3, 1), scaler.childObject.localScale);
    }

    [Fact]
    public void TheStarterPulsesTheNoiseUpAndBack()
    {
        var player = Play.Level();
        Play.Walk("space up right right");
        // The walk plus this held right-arrow frame sets off the pulse. After half a second alpha
        // is above 0.9; after another 0.6 s noiseAlphaUp is false again and alpha has settled at
        // 0.37.
        Host.Step(Scenes.FrameTime, KeyCode.RightArrow);
        Scenes.Wait(0.5f);
        Assert.True(player.noiseRender.color.a > 0.9f);
        Scenes.Wait(0.6f);
        Assert.False(player.noiseAlphaUp);
        Assert.Equal(0.37f, player.noiseRender.color.a, 3);
    }

    /// <summary>
    /// Runs one frame before returning. After that frame the tests expect only tied to be playing.
    /// </summary>
    static MusicManager Music()
    {
        var music = Play.Alone().AddComponent<MusicManager>();
        music.laid = new GameObject("laid").AddComponent<AudioSource>();
        music.tied = new GameObject("tied").AddComponent<AudioSource>();
        music.end = new GameObject("end").AddComponent<AudioSource>();
        Host.Step(Scenes.FrameTime);
        return music;
    }

    /// <summary>
    /// Keeps the laid, tied, end order. Comparing the result with a one-element array therefore
    /// checks that exactly that one track plays.
    /// </summary>
    static IEnumerable<AudioSource> Playing(MusicManager music) => new[] { music.laid, music.tied, music.end }.Where(track => track.isPlaying);

    [Fact]
    public void MusicPlaysTiedThenCrossfadesToEachTrack()
    {
        var music = Music();
        Assert.Equal(new[] { music.tied }, Playing(music));
        // Each pair is a switch call and the track it should end on. After 0.3 s the new track's
        // volume is 0.3, which fits a rise of one unit per second from zero. After one more second
        // every other track has stopped. The loop ends back on tied, the track it started with.
        foreach (var (switchTo, track) in new (UnityAction, AudioSource)[] { (music.SwitchToLaid, music.laid), (music.SwitchToEnd, music.end), (music.SwitchToTied, music.tied) })
        {
            switchTo();
            Scenes.Wait(0.3f);
            Assert.Equal(0.3f, track.volume, 3);
            Scenes.Wait(1);
            Assert.Equal(new[] { track }, Playing(music));
        }
    }

    [Fact]
    public void AnInterruptedSwitchFadesStraightToTheNewTrack()
    {
        var music = Music();
        music.SwitchToLaid();
        Scenes.Wait(0.3f);
        // This switch arrives 0.3 s into the switch to laid. Tied still reaches only 0.3 after its
        // own 0.3 s, so the new fade starts from zero. When it finishes, both switch flags are
        // cleared.
        music.SwitchToTied();
        Scenes.Wait(0.3f);
        Assert.Equal(0.3f, music.tied.volume, 3);
        Scenes.Wait(1);
        Assert.Equal(new[] { music.tied }, Playing(music));
        Assert.False(music.switchToLaid || music.switchToTied);
    }

    [Fact]
    public void SubtitlesShowEachLineAfterItsDelay()
    {
        var obj = Play.Alone();
        var text = obj.AddComponent<TextMeshProUGUI>();
        var subtitles = obj.AddComponent<Subtitles>();
        var started = new List<string>();
        // The text stays null until the first line's 0.5 s delay has passed. Each line's
        // onLineStart fires once, in list order.
        foreach (var (words, delay) in new[] { ("first", 0.5f), ("second", 1f) })
        {
            var line = new DialogLine { text = words, time = delay, onLineStart = new UnityEvent() };
            line.onLineStart.AddListener(() => started.Add(words));
            subtitles.lines.Add(line);
        }
        Scenes.Wait(0.4f);
        Assert.Null(text.text);
        Scenes.Wait(0.2f);
        Assert.Equal("first", text.text);
        Scenes.Wait(1);
        Assert.Equal("second", text.text);
        Assert.Equal(new[] { "first", "second" }, started);
    }

    [Fact]
    public void ParametrSetsANamedAnimatorBool()
    {
        var parametr = Play.Alone().AddComponent<Parametr>();
        parametr.anim = parametr.gameObject.AddComponent<Animator>();
        // SetTrue and SetFalse take the parameter name, so one component can set any bool on anim.
        parametr.SetTrue("open");
        Assert.True(parametr.anim.GetBool("open"));
        parametr.SetFalse("open");
        Assert.False(parametr.anim.GetBool("open"));
    }

    [Fact]
    public void CharacterMovementWalksAtSpeedUntilTheValueChanges()
    {
        var walker = Play.Alone().AddComponent<CharacterMovement>();
        // A value of -1 moves left, and after one second x is -10, a speed of ten units per
        // second. A value of 0 then stops the walker where it is.
        walker.ChangeMovement(new InputAction.CallbackContext(-1f));
        Scenes.Wait(1);
        Assert.Equal(-10, walker.transform.position.x, 3);
        walker.ChangeMovement(new InputAction.CallbackContext(0f));
        Scenes.Wait(1);
        Assert.Equal(-10, walker.transform.position.x, 3);
    }
}
