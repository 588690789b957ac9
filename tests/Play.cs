// Helpers that run the game through the Player's own scene, as a person at the keyboard would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Runs lines of keys and returns the lines the engine stand-in wrote meanwhile.
    public static string Lines(params string[] lines)
    {
        return Output(() => Array.ForEach(lines, Scene.Play));
    }

    public static string Output(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // Game_Info's score and start level are static, so they are set as a fresh run has them.
    public static void ToTitle()
    {
        Game_Info.InitScore();
        Game_Info.SetStartClass(0);
        Scene.Build();
        Lines("40", "Return 80");
    }

    // choice: the keys pressed in the difficulty menu (normal is chosen first); the first piece
    // of the game is falling when this returns.
    public static void ToGame(string choice = "")
    {
        ToTitle();
        Lines("Return 10", choice, "Return 40", "60");
    }

    // Drops every piece straight down until the game-over prompt shows; returns what was written.
    public static string ToGameOver()
    {
        string log = "";
        for (int i = 0; i < 30 && !GameObject.Find("GameOver(Clone)"); i++) log += Lines("DownArrow:20 40");
        return log;
    }

    // The prompt's alpha on each of the next 60 frames, one blink cycle.
    public static List<float> Alphas(GameObject goPrompt)
    {
        var alphas = new List<float>();
        for (int i = 0; i < 60; i++)
        {
            Lines("1");
            alphas.Add(goPrompt.renderer.material.color.a);
        }
        return alphas;
    }

    public static string Menu() { return Scene.Show().Split(' ')[1]; }

    // The cells of the Player's text field whose mark fits, as (x, y) with row 0 at the bottom.
    public static List<(int x, int y)> Cells(Func<char, bool> mark)
    {
        string[] rows = Scene.Show().Split('\n').Where(row => row.StartsWith("|")).ToArray();
        var cells = new List<(int x, int y)>();
        for (int i = 0; i < rows.Length; i++)
        {
            for (int x = 0; x < Game_Info.GetGridSizeX(); x++)
            {
                if (mark(rows[i][x + 1])) cells.Add((x, rows.Length - 1 - i));
            }
        }
        return cells;
    }

    public static List<(int x, int y)> Falling() { return Cells(c => c == '@'); }
    public static List<(int x, int y)> Settled() { return Cells(char.IsDigit); }

    // The cells moved so that the lowest and leftmost stand at 0, in a fixed order.
    public static List<(int x, int y)> Shape(IEnumerable<(int x, int y)> cells)
    {
        int minX = cells.Min(c => c.x), minY = cells.Min(c => c.y);
        return cells.Select(c => (c.x - minX, c.y - minY)).OrderBy(c => c).ToList();
    }

    public static int Count(string log, string text)
    {
        return log.Split('\n').Count(line => line.Trim() == text);
    }
}
