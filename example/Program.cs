// The start: plays the words on the command line, or the lines of standard input when there are
// none: up, down, left, right and space press that key; "wait S" lets S seconds pass. After each
// word it prints the game's state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        var words = (args.Length > 0 ? args : Lines().SelectMany(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))).GetEnumerator();
        Scenes.Start();
        Console.WriteLine(Scenes.State());
        while (!Host.quit && words.MoveNext())
        {
            if (words.Current == "wait" && words.MoveNext())
                Scenes.Wait(float.Parse(words.Current));
            else if (Scenes.Keys.TryGetValue(words.Current, out var key))
                Scenes.Press(key);
            else
                Console.WriteLine($"unknown word: {words.Current}");
            Console.WriteLine(Scenes.State());
        }
    }

    static IEnumerable<string> Lines()
    {
        for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
            yield return line;
    }
}
