/*
 * Walks the menus with the same key lines a player would use: the opening screen, the title and
 * its difficulty menu, a game, and the way back from game over. Play.Menu reads which manager the
 * scene dump names. The logged audio lines show when music and sounds start and stop. Game_Info's
 * score and high score are static, so the tests check which of them survives a new game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OpeningFadesInThenBlinksThePromptAndConfirmLeadsToTheTitle()
    {
        Scene.Build();
        Play.Lines("30");
        GameObject goPrompt = GameObject.Find("PressEnter");
        // The prompt is hidden 30 frames in and shown by 40.
        Assert.False(goPrompt.renderer.enabled);
        Play.Lines("10");
        Assert.True(goPrompt.renderer.enabled);

        List<float> alphas = Play.Alphas(goPrompt);
        Assert.Equal(new[] { 0.7f, 1.0f }, alphas.Distinct().OrderBy(a => a));
        // Across one 60-frame cycle the prompt sits at full alpha for 6 or 7 frames and at 0.7 for
        // the rest.
        Assert.InRange(alphas.Count(a => a == 1.0f), 6, 7);

        // Arrow and letter keys write nothing and don't leave the opening screen.
        Assert.Equal("", Play.Lines("LeftArrow A 20"));
        Assert.Equal("First_Manager", Play.Menu());
        string log = Play.Lines("Return 20");
        Assert.Equal(1, Play.Count(log, "[audio] sound eSystem_Decide"));
        // Return plays the decide sound once, yet the screen changes only after 20 more frames.
        Assert.Equal("First_Manager", Play.Menu());
        Play.Lines("20");
        Assert.Single(Object.FindObjectsOfType(typeof(Title_Manager)));
    }

    [Fact]
    public void TitleMenuChoosesADifficultySpinsItsCubeAndStartsTheGameAtItsLevel()
    {
        Play.ToTitle();
        Play.Lines("Return 20");
        Assert.Single(Object.FindObjectsOfType(typeof(rotate_GUI)));
        // Return on the title opens the difficulty menu, whose panel comes to rest between x 200
        // and 205.
        Assert.InRange(GameObject.Find("black(Clone)").transform.position.x, 200f, 205f);
        // Normal is chosen first; UpArrow goes from normal to easy to hard and DownArrow goes
        // back, so this sequence ends on hard.
        Assert.Contains("choice normal", Scene.Show());
        Play.Lines("UpArrow");
        Assert.Contains("choice easy", Scene.Show());
        Play.Lines("UpArrow");
        Assert.Contains("choice hard", Scene.Show());
        Play.Lines("DownArrow");
        Assert.Contains("choice easy", Scene.Show());
        Play.Lines("UpArrow");

        Transform cube = GameObject.Find("Game_Block_Normal_3_r(Clone)").transform;
        Quaternion before = cube.rotation;
        Play.Lines("1");
        Assert.NotEqual(before, cube.rotation);

        string log = Play.Lines("Return");
        Assert.Contains("[audio] sound eSystem_Decide", log);
        Assert.Contains("[audio] stop eMenu_Title", log);
        Assert.False(GameObject.Find("Game_Block_Normal_3_r(Clone)"));
        Play.Lines("40");
        Assert.Equal("Game_Manager", Play.Menu());
        // Hard starts the game at level 4.
        Assert.Equal(4, Game_Info.GetGameLevel());
    }

    [Fact]
    public void GameResetsTheScoreFadesInRunsTheFieldThenTheTitleFollows()
    {
        Play.ToTitle();
        Game_Info.AddScore(700);
        string log = Play.Lines("Return 10", "Return 40");
        Assert.Equal("Game_Manager", Play.Menu());
        // Starting a game clears the 700 points added on the title.
        Assert.Equal(0, Game_Info.GetScore_Now());
        Assert.DoesNotContain("eGame_Main", log);
        // The looping main music starts only after the fade-in.
        Assert.Contains("[audio] play eGame_Main (loop)", Play.Lines("40"));

        Play.ToGameOver();
        Play.Lines("Return 20");
        Assert.Equal("Game_Manager", Play.Menu());
        Play.Lines("20");
        Assert.Equal("Title_Manager", Play.Menu());
        // Return on game over leads back to the title after about 40 frames, and the field manager
        // is gone.
        Assert.Null(Game_FieldManager.GetInst());

        Play.Lines("40", "Return 10");
        Assert.Single(Object.FindObjectsOfType(typeof(rotate_GUI)));
        // A second visit to the difficulty menu must leave no duplicates from the first.
        Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Live2DModel_o(Clone)");
    }

    [Fact]
    public void HighScoreIsKeptAcrossGamesWhileEachGameResetsTheScore()
    {
        Play.ToGame();
        Game_Info.AddScore(Game_Info.GetScore_High() + 100);
        int iHigh = Game_Info.GetScore_High();
        Assert.Equal(Game_Info.GetScore_Now(), iHigh);

        Play.ToGameOver();
        Play.Lines("Return 80", "Return 10", "Return 40", "60");
        Assert.Equal("Game_Manager", Play.Menu());
        Assert.Equal(0, Game_Info.GetScore_Now());
        // A new game resets the score but keeps the high score reached before.
        Assert.Equal(iHigh, Game_Info.GetScore_High());
    }
}
