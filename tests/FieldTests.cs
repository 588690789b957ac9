/*
 * Drives the game field through the Play helpers, one frame or key line at a time, and checks two
 * outputs: the console lines such as "[audio] sound ..." written while keys run, and the scene's
 * text field, where '@' marks falling cells and digits mark settled ones. Every test starts from
 * Play.ToGame, which resets the static score and start level, so no test relies on another having
 * run first. The tests still share static state and the console, so they run one at a time.
 * Together they cover fall speed, moves, turns, locking, next pieces, row clearing, game over, the
 * score digits, the border colour and the tweet link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class FieldTests
{
    [Fact]
    public void PieceFallsARowASecondMovesTurnsAndLocksOnLanding()
    {
        Play.ToGame();
        var falls = new List<int>();
        // Rows count up from 0 at the bottom, so each fall lowers the smallest y.
        int iLowest = Play.Falling().Min(c => c.y);
        // Stops once two falls are seen, or after 199 frames if the piece never falls.
        for (int frame = 1; frame < 200 && falls.Count < 2; frame++)
        {
            Play.Lines("1");
            int iNow = Play.Falling().Min(c => c.y);
            if (iNow == iLowest) continue;
            // Each fall moves exactly one row, never two at once.
            Assert.Equal(iLowest - 1, iNow);
            iLowest = iNow;
            falls.Add(frame);
        }
        // The gap between the first two falls must be 60 or 61 frames; e.g. falls on frames 14 and
        // 74 give 60.
        Assert.InRange(falls[1] - falls[0], 60, 61);

        int iLeft = Play.Falling().Min(c => c.x);
        Assert.Contains("[audio] sound eGame_Stone_Move", Play.Lines("LeftArrow"));
        Assert.Equal(iLeft - 1, Play.Falling().Min(c => c.x));
        // Three more presses run the piece into the left wall: at least one is refused with the NG
        // sound, and the piece stops at column 0.
        Assert.Contains("[audio] sound eGame_Stone_NG", Play.Lines("LeftArrow LeftArrow LeftArrow"));
        Assert.Equal(0, Play.Falling().Min(c => c.x));
        // Moves back off the wall so the turns below have room.
        Play.Lines("RightArrow RightArrow");

        var start = Play.Shape(Play.Falling());
        // (y, -x) is a quarter turn in the field plane; e.g. a cell at (1, 0) maps to (0, -1), and
        // Shape shifts the result back to start at 0.
        var turnedZ = Play.Shape(Play.Falling().Select(c => (c.y, -c.x)));
        string log = "";
        // E and UpArrow must give the same Z turn, and Q must undo it; 15 idle frames follow each
        // key before the shape is read.
        foreach (string turn in new[] { "E", "UpArrow" })
        {
            log += Play.Lines(turn + " 15");
            Assert.Equal(turnedZ, Play.Shape(Play.Falling()));
            log += Play.Lines("Q 15");
            Assert.Equal(start, Play.Shape(Play.Falling()));
        }
        // W/S and D/A turn about the other axes in opposite directions: the first key of each pair
        // must change the visible shape and the second must restore it.
        foreach (string[] pair in new[] { new[] { "W", "S" }, new[] { "D", "A" } })
        {
            log += Play.Lines(pair[0] + " 15");
            Assert.NotEqual(start, Play.Shape(Play.Falling()));
            log += Play.Lines(pair[1] + " 15");
            Assert.Equal(start, Play.Shape(Play.Falling()));
        }
        // The two Z keys and the two pairs each make two turns, and each of the 8 turns plays the
        // turn sound once.
        Assert.Equal(8, Play.Count(log, "[audio] sound eGame_Stone_Turn"));

        // Holding DownArrow drops the piece: it locks once, leaves no falling cells and settles on
        // row 0 in its starting shape.
        log = Play.Lines("DownArrow:20");
        Assert.Equal(1, Play.Count(log, "[audio] sound eGame_Stone_Lock"));
        Assert.Empty(Play.Falling());
        Assert.Equal(start, Play.Shape(Play.Settled()));
        Assert.Equal(0, Play.Settled().Min(c => c.y));

        // A hard game's second piece is I: six cells, its four corners round the middle pair.
        Play.ToGame("DownArrow");
        // Drops and locks the first piece, then waits 40 frames so that the second one is falling.
        Play.Lines("DownArrow:20 40");
        Assert.Equal(new[] { (0, 0), (0, 2), (1, 1), (2, 0), (2, 1), (2, 2) }, Play.Shape(Play.Falling()));
    }

    [Fact]
    public void NextPiecesSpinAndSixTurnedCopiesFollowEachTurn()
    {
        Play.ToGame();
        // Next pieces are the field's children that carry Game_FallBlock_Base and have child
        // blocks; two are expected.
        Transform[] next = Game_FieldManager.GetInst().transform.Cast<Transform>()
            .Where(t => t.GetComponent<Game_FallBlock_Base>() && t.Cast<Transform>().Any()).ToArray();
        Assert.Equal(2, next.Length);
        Quaternion before = next[0].rotation;
        Play.Lines("1");
        Assert.NotEqual(before, next[0].rotation);
        // One frame must spin the next piece about Y only, so the rotation's x and z parts stay 0.
        Assert.Equal((0f, 0f), (next[0].rotation.x, next[0].rotation.z));

        GameObject goTurn = GameObject.Find("TurnBlock_Parent");
        // TurnBlock_0 to TurnBlock_5 must hold, in this order, the piece turned by ±90 degrees
        // about each axis, each with as many cells as next[0]'s GetBlockNum.
        Vector3[] angles = { new Vector3(0, 0, 90), new Vector3(90, 0, 0), new Vector3(0, 0, -90), new Vector3(0, -90, 0), new Vector3(-90, 0, 0), new Vector3(0, 90, 0) };
        for (int i = 0; i < angles.Length; i++)
        {
            Transform copy = goTurn.transform.FindChild("TurnBlock_" + i);
            Assert.Equal(next[0].GetComponent<Game_FallBlock_Base>().GetBlockNum(), copy.Cast<Transform>().Count());
            Assert.Equal(Quaternion.Euler(angles[i]), copy.rotation);
        }

        Play.Lines("E 15");
        // A turn destroys the old set of copies, which then compares false as a destroyed Unity
        // object, and exactly one new TurnBlock_Parent takes its place.
        Assert.False(goTurn);
        Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "TurnBlock_Parent");
    }

    [Fact]
    public void FullRowVanishesWithABlastScoresAndTheRowsAboveCloseUp()
    {
        Play.ToGame("UpArrow");
        // Three easy pieces are turned and shifted so that together they fill all 7 cells of row
        // 0.
        Play.Lines("W 15 LeftArrow LeftArrow", "DownArrow:20 40", "A 15 RightArrow", "DownArrow:20 40", "D 15 RightArrow RightArrow", "DownArrow:20");
        Assert.Equal(7, Play.Settled().Count(c => c.y == 0));
        // Where the cells above row 0 should end up once the row is gone: each one row lower.
        var above = Play.Settled().Where(c => c.y > 0).Select(c => (c.x, c.y - 1)).ToList();

        string log = "";
        for (int i = 0; i < 100 && !log.Contains("eGame_Stone_Vanish"); i++) log += Play.Lines("1");
        Assert.Equal(100, Game_Info.GetScore_Now());
        Play.Lines("10");
        Object[] blasts = Object.FindObjectsOfType(typeof(Effect_Blast));
        // One blast for each cleared cell, already moving 10 frames on.
        Assert.Equal(7, blasts.Length);
        Assert.NotEqual(Vector3.zero, ((Effect_Blast)blasts[0]).rigidbody.velocity);

        Play.Lines("60");
        Assert.Empty(Object.FindObjectsOfType(typeof(Effect_Blast)));
        // 60 frames later the blasts are gone and the rows above have closed down by exactly one.
        Assert.Equal(above.OrderBy(c => c), Play.Settled().OrderBy(c => c));
    }

    [Fact]
    public void BlockOnTheDeadLineEndsPlayThenThePromptWaitsForReturn()
    {
        Play.ToGame();
        // DownArrow stays held through all the pieces until one settles on the dead line.
        Engine.SetKey(KeyCode.DownArrow, true);
        string log = "";
        for (int i = 0; i < 3000 && !log.Contains("sound eGame_Over"); i++) log += Play.Lines("1");
        Assert.Contains("[audio] stop eGame_Main", log);
        Assert.Contains(Play.Settled(), c => c.y == Game_Info.GetDeadLineY());

        int iWait = 0;
        for (; iWait < 100 && !log.Contains("play eGame_Over"); iWait++) log += Play.Lines("1");
        Engine.SetKey(KeyCode.DownArrow, false);
        // The game-over music starts 60 to 62 frames after the game-over sound.
        Assert.InRange(iWait, 60, 62);
        Play.Lines("60");
        Assert.Empty(Play.Falling());

        GameObject goPrompt = GameObject.Find("PressEnter");
        // Over 60 frames the prompt blinks between alpha 0.7 and 1.0.
        Assert.Equal(new[] { 0.7f, 1.0f }, Play.Alphas(goPrompt).Distinct().OrderBy(a => a));

        Play.Lines("Return");
        // Return removes the prompt, and the field then reports its end.
        Assert.False(goPrompt);
        Assert.True(Game_FieldManager.GetInst().IsEnd());
    }

    [Fact]
    public void ScoreDigitsEaseTowardTheScore()
    {
        Play.ToGame();
        Transform score = GameObject.Find("Score_eNormal").transform;
        // Builds the shown number from the digit children in order: digit d is drawn with texture
        // offset d/10, so multiplying by ten and rounding gives d back; e.g. digits 0, 8, 7 build
        // 0, 8, 87.
        Func<int> shown = () => score.Cast<Transform>().Aggregate(0, (n, digit) => n * 10 + (int)Math.Round(digit.FindChild("Draw").renderer.material.mainTextureOffset.x * 10));
        Assert.Equal(0, shown());
        Game_Info.AddScore(100);
        var values = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            Play.Lines("1");
            values.Add(shown());
        }
        // Each frame closes about half of the remaining gap, e.g. from 75 to 87 with 25 left, and
        // the eighth frame lands exactly on 100.
        Assert.Equal(new[] { 50, 75, 87, 93, 96, 98, 99, 100 }, values);
    }

    [Fact]
    public void BorderColourEasesTowardTheLevelsHue()
    {
        Play.ToGame("UpArrow");
        Material flame = GameObject.Find("Flame").renderer.material;
        Assert.Equal(HsvColor.FromHsv(108, 255, 255), flame.color);
        Game_Info.AddScore(1000);
        Play.Lines("1");
        // 1000 points move the target hue to 72; one frame steps 3 degrees toward it, and 300
        // frames reach it.
        Assert.Equal(HsvColor.FromHsv(105, 255, 255), flame.color);
        Play.Lines("300");
        Assert.Equal(HsvColor.FromHsv(72, 255, 255), flame.color);
    }

    [Fact]
    public void LeftClickOnTheGameOverScreenOpensTheEscapedTweetOnce()
    {
        Play.ToGame();
        Play.ToGameOver();
        // Two clicks must open exactly one link.
        string[] urls = Play.Lines("Mouse0", "Mouse0").Split('\n').Where(line => line.StartsWith("[url] ")).ToArray();
        string text = Assert.Single(urls).Trim().Substring("[url] http://twitter.com/intent/tweet?text=".Length);
        // The tweet text must be URL-escaped, with no raw spaces or '#', and once decoded it must
        // hold the final score followed by the tag.
        Assert.DoesNotContain(" ", text);
        Assert.DoesNotContain("#", text);
        Assert.Contains("で" + Game_Info.GetScore_Now() + "点獲得！ #GGJ14", System.Net.WebUtility.UrlDecode(text));
    }
}
