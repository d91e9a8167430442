using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's scene and clock are one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>From the level's start: lays the barrier and collects the four X points, ending at (3, -1).</summary>
    public const string CollectX = "space right right right right down left";

    /// <summary>Enters the level from the menu, as a user does.</summary>
    public static Character Level()
    {
        Scenes.Start();
        Scenes.Press(KeyCode.Space);
        return Scenes.player;
    }

    public static void Walk(string words)
    {
        foreach (var word in words.Split(' '))
            Scenes.Press(Scenes.Keys[word]);
    }

    /// <summary>An object in an empty scene, for a component that stands alone.</summary>
    public static GameObject Alone()
    {
        SceneManager.LoadScene("Empty");
        Host.Step(Scenes.FrameTime);
        return new GameObject("Alone");
    }

    public static string Log(Action act)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static Vector3 At(float x, float y) => new Vector3(x, y, 0);
}
