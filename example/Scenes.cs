// The host's part: builds the game's scenes from code, joined as the engine's scene files would
// join them (art is blank), and steps frames with the keys a user types.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Keeps the level's pieces in static fields after each build so State can read them. Start must
/// run first. Press, Wait and State then drive and report the game from the host.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each host frame lasts this many seconds, and Wait turns seconds into a count of frames with
    /// it: one second is ten frames.
    /// </summary>
    public const float FrameTime = 0.1f;

    /// <summary>
    /// Words typed to Program are looked up here; a word that is not a key here is reported as
    /// unknown.
    /// </summary>
    public static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["up"] = KeyCode.UpArrow,
        ["down"] = KeyCode.DownArrow,
        ["left"] = KeyCode.LeftArrow,
        ["right"] = KeyCode.RightArrow,
        ["space"] = KeyCode.Space,
    };

    // The level, top row first: the leftmost column is x = -1, the top row y = 2. P player, B the
    // barrier it carries, X point, S bullet starter, | EndBorderCollider, E EndTrigger,
    // C CreditsTrigger, # wall.
    static readonly string[] map =
    {
        "###########",
        "#...S.....#",
        "#P..XX|E.C#",
        "#B..XX....#",
        "###########",
    };

    /// <summary>
    /// BuildLevel sets these each time the Level scene is built, and State reads them, so they
    /// point at the objects of the latest build.
    /// </summary>
    public static Character player;
    public static TextMeshProUGUI counter;
    public static MusicManager music;
    public static GameObject credits;

    /// <summary>Loads the Menu scene, build index 0, and runs its first frame.</summary>
    public static void Start()
    {
        // Build index order matters: LoadScene(0) picks Menu, and the Menu's loader is aimed at
        // Level.
        Host.scenes = new[] { "Menu", "Level" };
        Host.build = Build;
        // The load only takes effect at the start of the next Host.Step, which clears the old
        // objects and calls Build. The Step right after runs that load and the new scene's first
        // frame.
        SceneManager.LoadScene(0);
        Host.Step(FrameTime);
    }

    /// <summary>Presses the key for one frame, then lets the step settle for the rest of a second.</summary>
    public static void Press(KeyCode key)
    {
        // The key counts as down for this frame only, because each later Step replaces Input.keys
        // with an empty set.
        Host.Step(FrameTime, key);
        // 1 - 0.1 = 0.9 s, which Wait rounds to 9 frames, so every press takes 10 frames in all.
        Wait(1 - FrameTime);
    }

    public static void Wait(float seconds)
    {
        // Rounding instead of truncating keeps a quotient that lands just under a whole number,
        // such as 8.99…, from losing a frame. 0.04 s gives no frame, and zero or negative seconds
        // run none.
        for (int i = (int)System.Math.Round(seconds / FrameTime); i > 0; i--)
            Host.Step(FrameTime);
    }

    /// <summary>Scene, player position, countMove, countX, counter text, barrier carried, background, bullets, track, credits.</summary>
    public static string State()
    {
        var scene = SceneManager.GetActiveScene().name;
        // Outside Level only the scene name is shown, so the level fields, which are null before
        // the first build, are not read.
        if (scene != "Level")
            return scene;
        // Picks the playing track with the highest volume, and on a tie the first of laid, tied,
        // end. For example, laid at 1 and tied at 0.4 both playing gives laid. With none playing,
        // track is null and prints as empty.
        var track = new[] { music.laid, music.tied, music.end }.Where(source => source.isPlaying).OrderByDescending(source => source.volume).FirstOrDefault();
        // The bullet count covers only live Bullet components, so the prefab under the inactive
        // Prefabs object is left out.
        return $"{scene} {player.transform.position} moves {player.countMove} x {player.countX} text \"{counter.text}\" carried {player.isHoldingBarrier}"
            + $" background {player.cam.backgroundColor} bullets {Object.FindObjectsOfType<Bullet>().Length} track {track?.gameObject.name} credits {credits.activeSelf}";
    }

    /// <summary>
    /// The scene loader calls this with the scene's name after clearing the old objects. Any other
    /// name builds nothing.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "Menu")
        {
            var menu = new GameObject("Menu");
            var loader = menu.AddComponent<SceneLoader>();
            loader.nameScene = "Level";
            // The menu's onPress calls the loader's LoadScene, and the loader's target is the
            // Level scene.
            menu.AddComponent<Menu>().onPress.AddListener(loader.LoadScene);
        }
        if (scene == "Level")
            BuildLevel();
    }

    /// <summary>
    /// Objects are created in this order, which is also the order the host starts and updates them
    /// in.
    /// </summary>
    static void BuildLevel()
    {
        // Gives 8 from the stub's layer table. Walls get this layer, and 1 << 8 = 256 is the
        // player's movement mask.
        int obstacle = LayerMask.NameToLayer("Obstacle");
        // The prefabs' originals wait under an inactive object, out of play.
        var prefabs = new GameObject("Prefabs");
        // Children of an inactive object are never activeInHierarchy, so the host doesn't start,
        // update or collide these originals.
        prefabs.SetActive(false);

        var playerObj = new GameObject("PlayerMaster") { tag = "Player" };
        playerObj.AddComponent<BoxCollider2D>();
        player = playerObj.AddComponent<Character>();
        player.whatStopsMovement = 1 << obstacle;
        player.turnBased = true;
        player.countXEnd = 4;
        player.moveObj = playerObj;

        // P's row is read before B's, so with P at (0, 0) and B at (0, -1) the barrier keeps a
        // local offset of (0, -1). It then rides one tile under the player.
        var barrier = Part("Barrier", playerObj);
        player.barrierTransf = barrier.transform;
        player.tiedBarrierObj = Part("TiedBarrier", barrier);
        player.laidBarrierObj = Part("LaidBarrier", barrier);
        // The laid barrier has only the Obstacle tag and stays on layer 0, outside
        // whatStopsMovement.
        player.laidBarrierObj.tag = "Obstacle";
        player.laidBarrierObj.AddComponent<BoxCollider2D>();
        player.endBarrierObj = Part("EndBarrier", barrier);
        player.endBarrierObj.SetActive(false);

        player.firePoint = new GameObject("FirePoint").transform;
        var bullet = Part("Bullet", prefabs);
        bullet.tag = "Bullet";
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        // Instantiate re-points fields that refer to parts of the original, so each cloned Bullet
        // drives its own Rigidbody2D.
        bullet.AddComponent<Bullet>().rb = bullet.AddComponent<Rigidbody2D>();
        player.bulletObj = bullet;
        player.playerTrailObj = Part("PlayerTrail", prefabs);
        player.playerTrailObj.AddComponent<PlayerTrail>();
        player.sfxMoveObjs = new[] { Sound("Step1", prefabs), Sound("Step2", prefabs), Sound("Step3", prefabs) };
        player.sfxClickObj = Sound("Click", prefabs);
        player.sfxBulletStarterObj = Sound("BulletStarterSound", prefabs);
        player.sfxAPointObj = Sound("APointSound", prefabs);

        var camera = new GameObject("Main Camera");
        player.cam = camera.AddComponent<Camera>();
        // State prints this colour, so any change the game makes to it shows in the output.
        player.cam.backgroundColor = new Color(0.53f, 0.81f, 0.92f);
        camera.AddComponent<CameraFollow>().objectToFollow = playerObj;
        player.noiseRender = new GameObject("Noise").AddComponent<SpriteRenderer>();
        player.noiseRender.color = new Color(1, 1, 1, 0.37f);
        player.bgRender = new GameObject("Background").AddComponent<SpriteRenderer>();
        player.endAnim = Anim("EndAnim");
        player.tutoMove = Anim("TutorialMove");
        player.tutoSpace = Anim("TutorialSpace");
        player.tutoCollect = Anim("TutorialCollect");
        player.tutoGrabBarrier = Anim("TutorialGrabBarrier");
        player.textAfterFirstMove = Hidden("TextAfterFirstMove");
        player.tutoGrabBarrierObj = Hidden("TutorialGrabBarrierObj");

        var counterObj = new GameObject("Counter");
        counter = counterObj.AddComponent<TextMeshProUGUI>();
        // The counter text shown by State is this TextMeshProUGUI's text.
        counterObj.AddComponent<IntegerToText>().valueText = counter;

        music = new GameObject("Music").AddComponent<MusicManager>();
        // The music sources keep the stub's endless clip length, so once playing they don't stop
        // by themselves, unlike the 0.3 s sounds.
        music.laid = Part("laid", music.gameObject).AddComponent<AudioSource>();
        music.tied = Part("tied", music.gameObject).AddComponent<AudioSource>();
        music.end = Part("end", music.gameObject).AddComponent<AudioSource>();
        player.StartPhaseTwo.AddListener(music.SwitchToLaid);
        player.EndPhaseTwo.AddListener(music.SwitchToTied);

        credits = Hidden("Credits");
        var functions = new GameObject("Functions").AddComponent<FunctionsScript>();
        functions.credits = credits;
        functions.creditsAnim = credits.AddComponent<Animator>();
        functions.objToShow = player.endBarrierObj;
        functions.camAnim = camera.AddComponent<Animator>();
        functions.tutoMoveAnim = player.tutoMove;
        // ShowEndBarrier calls ShowObject, whose objToShow is the end barrier, hidden since
        // creation.
        player.ShowEndBarrier.AddListener(functions.ShowObject);

        for (int row = 0; row < map.Length; row++)
            for (int column = 0; column < map[row].Length; column++)
            {
                // Column c and row r give x = c - 1 and y = 2 - r. P at row 2, column 1 lands at
                // (0, 0), and the top-left wall lands at (-1, 2).
                var at = new Vector3(column - 1, 2 - row, 0);
                // Dots and any other unlisted character build nothing.
                switch (map[row][column])
                {
                    case 'P':
                        playerObj.transform.position = at;
                        break;
                    case 'B':
                        barrier.transform.position = at;
                        break;
                    case '#':
                    case '|':
                        var wall = Box("Wall", at).gameObject;
                        wall.tag = "Obstacle";
                        // Layer 8 puts walls inside whatStopsMovement, unlike the laid barrier.
                        wall.layer = obstacle;
                        if (map[row][column] == '|')
                        {
                            // The border starts inactive, so it neither blocks nor collides until
                            // EndBorderCollider is activated.
                            wall.SetActive(false);
                            player.EndBorderCollider = wall;
                        }
                        break;
                    case 'X':
                        var x = Trigger("X", at);
                        var point = x.AddComponent<XTrigger>();
                        point.xSprite = x.AddComponent<SpriteRenderer>();
                        point.aPointTransf = Part("APoint", x).transform;
                        point.aPointAnim = point.aPointTransf.gameObject.AddComponent<Animator>();
                        break;
                    case 'S':
                        var starterObj = Trigger("BulletStarter", at);
                        starterObj.tag = "BulletStarter";
                        var starter = starterObj.AddComponent<BulletStarter>();
                        // One Animator serves both the starter and FunctionsScript.anim. With
                        // several S tiles, the last one built would own functions.anim.
                        starter.anim = functions.anim = starterObj.AddComponent<Animator>();
                        // Fires from two tiles to its right, back towards the starter.
                        starter.axisX = at.x + 2;
                        // S sits at (3, 1), so firing starts at (5, 1) on the same row.
                        starter.axisY = at.y;
                        starter.rotation = 180;
                        break;
                    case 'E':
                        player.EndTrigger = Trigger("EndTrigger", at);
                        player.EndTrigger.AddComponent<EndTrigger>();
                        // Starts inactive, so no trigger message reaches it until it is switched
                        // on.
                        player.EndTrigger.SetActive(false);
                        break;
                    case 'C':
                        var end = Trigger("CreditsTrigger", at).AddComponent<CreditsTrigger>();
                        // The listeners run in the order added: ShowCredits first, then
                        // SwitchToEnd.
                        end.onEnter.AddListener(functions.ShowCredits);
                        end.onEnter.AddListener(music.SwitchToEnd);
                        break;
                }
            }

        // The intro: once the level has run its first frame, the player may move and lay the barrier.
        var intro = new GameObject("Intro");
        intro.AddComponent<TextMeshProUGUI>();
        // AddComponent fills only a component's own UnityEvent fields. DialogLine is built with
        // new, so its event is created here.
        var line = new DialogLine { text = "", time = 0, onLineStart = new UnityEvent() };
        line.onLineStart.AddListener(player.PlayerCanMove);
        line.onLineStart.AddListener(functions.LetGoBarrier);
        // lines is not null because AddComponent filled this new component's List field.
        intro.AddComponent<Subtitles>().lines.Add(line);
    }

    /// <summary>
    /// A new object starts at the world origin, and SetParent keeps that world position. The part's
    /// local offset is therefore the parent's position negated, and it then moves with the parent.
    /// </summary>
    static GameObject Part(string name, GameObject parent)
    {
        var part = new GameObject(name);
        part.transform.SetParent(parent.transform);
        return part;
    }

    /// <summary>
    /// While inactive, its components don't run and GameObject.Find skips it.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    static Animator Anim(string name) => new GameObject(name).AddComponent<Animator>();

    /// <summary>
    /// The default 1x1 box covers one tile. Boxes on neighbouring tiles only touch, which the host
    /// doesn't count as overlapping.
    /// </summary>
    static BoxCollider2D Box(string name, Vector3 at)
    {
        var obj = new GameObject(name);
        obj.transform.position = at;
        return obj.AddComponent<BoxCollider2D>();
    }

    static GameObject Trigger(string name, Vector3 at)
    {
        // The host fires a pair when either box is a trigger, so the player's solid box gets enter
        // messages on these tiles.
        var box = Box(name, at);
        box.isTrigger = true;
        return box.gameObject;
    }

    /// <summary>A sound prefab: it plays when it enters the scene and removes itself when it ends.</summary>
    static GameObject Sound(string name, GameObject prefabs)
    {
        var sound = Part(name, prefabs);
        var source = sound.AddComponent<AudioSource>();
        source.playOnAwake = true;
        // Ends after about 0.3 s of play, three 0.1 s frames.
        source.clipLength = 0.3f;
        sound.AddComponent<SFXManager>().audi = source;
        return sound;
    }
}
