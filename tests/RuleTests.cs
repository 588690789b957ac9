/*
 * Checks game rules one at a time: the HSV colour conversion, how Game_Info derives the level from
 * start class and score, the field's cell queries and the errors SetStopBlock prints for bad
 * input, conversion between world positions and grid cells, a refused turn and combo scoring. The
 * field tests start a game with Play.ToGame, and three of them call Game_FieldManager directly
 * instead of pressing keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void HsvColorWrapsTheHueAndClampsSaturationAndValue()
    {
        // Hue is given in degrees; saturation and value run from 0 to 255.
        Assert.Equal(new Color(1f, 0f, 0f), HsvColor.FromHsv(0, 255, 255));
        Assert.Equal(new Color(0f, 1f, 0f), HsvColor.FromHsv(120, 255, 255));
        Assert.Equal(new Color(0f, 0f, 1f), HsvColor.FromHsv(240, 255, 255));
        // Hue wraps at 360: 725 is 2 × 360 + 5, and -30 lands on 330.
        Assert.Equal(HsvColor.FromHsv(5, 255, 255), HsvColor.FromHsv(725, 255, 255));
        Assert.Equal(HsvColor.FromHsv(330, 255, 255), HsvColor.FromHsv(-30, 255, 255));
        // Saturation and value above 255 count as 255 and below 0 as 0, which gives black.
        Assert.Equal(HsvColor.FromHsv(90, 255, 255), HsvColor.FromHsv(90, 999, 300));
        Assert.Equal(new Color(0f, 0f, 0f), HsvColor.FromHsv(90, -5, -5));
        // With no saturation the hue is ignored and the value alone gives grey.
        Assert.Equal(new Color(128 / 255f, 128 / 255f, 128 / 255f), HsvColor.FromHsv(200, 0, 128));
    }

    [Fact]
    public void StartClassSetsTheLevelAndScoreRaisesItButNeverBelowTheStart()
    {
        Game_Info.InitScore();
        // Start classes 0, 1 and 2 give start levels 0, 2 and 4.
        Assert.Equal(new[] { 0, 2, 4 }, new[] { 0, 1, 2 }.Select(iClass => { Game_Info.SetStartClass(iClass); return Game_Info.GetGameLevel(); }));

        Game_Info.SetStartClass(0);
        int[] scores = { 999, 1000, 2999, 3000, 5000, 8000, 10000, 99999 };
        // Score thresholds from class 0: 1000 for level 1, 3000 for 2, 5000 for 3, 8000 for 4 and
        // 10000 for 5, the top, since 99999 still gives 5.
        Assert.Equal(new[] { 0, 1, 1, 2, 3, 4, 5, 5 }, scores.Select(iScore => { Game_Info.InitScore(); Game_Info.AddScore(iScore); return Game_Info.GetGameLevel(); }));

        Game_Info.SetStartClass(1);
        Game_Info.InitScore();
        Game_Info.AddScore(1500);
        // 1500 points alone would give level 1, but class 1's start level of 2 holds.
        Assert.Equal(2, Game_Info.GetGameLevel());
        Game_Info.AddScore(4000);
        // 5500 points in all pass 5000 and raise the level to 3.
        Assert.Equal(3, Game_Info.GetGameLevel());
        // The 99999 reached above is still the high score, because InitScore clears only the
        // current score.
        Assert.True(Game_Info.GetScore_High() >= 99999);
        // Leaves the current score at 0 for later tests.
        Game_Info.InitScore();
    }

    [Fact]
    public void FieldCellsHaveSolidWallsAndFloorAndSettleOrMergeBlocks()
    {
        Play.ToGame();
        Game_FieldManager field = Game_FieldManager.GetInst();
        // The field is 7 columns by 20 rows: x -1 and 7 and y -1 and 20 lie outside, while (6, 19)
        // lies inside.
        Assert.Equal(new[] { true, true, true, true, false }, new[] { (-1, 0), (7, 0), (0, -1), (0, 20), (6, 19) }.Select(c => field.IsOutField(c.Item1, c.Item2)));
        // Side walls and the floor count as stopped blocks; the open top and an empty cell don't.
        Assert.Equal(new[] { true, true, false, false }, new[] { (-1, 0), (0, -1), (0, 20), (0, 0) }.Select(c => field.IsBlock_Stop(c.Item1, c.Item2)));

        GameObject goBlock = field.MakeBlock(2);
        string log = Play.Output(() =>
        {
            field.SetStopBlock(7, 0, 0, goBlock);
            field.SetStopBlock(0, 20, 0, goBlock);
            field.SetStopBlock(-1, 0, 0, goBlock);
            field.SetStopBlock(0, -1, 0, goBlock);
            field.SetStopBlock(0, 0, 0, null);
            field.SetStopBlock(0, 0, 0, new GameObject("Plain"));
        });
        // Each bad call prints one error: x 7 or y 20 gives EX, x -1 gives 1, y -1 gives 2, a null
        // object gives 3, and a plain GameObject gives 4 with the object printed.
        Assert.Equal(new[] { "EX", "EX", "1", "2", "3", "4(Plain (UnityEngine.GameObject))" }, log.Trim().Split('\n').Select(line => line.Trim().Replace("[error] SetStopBlock : ", "")));
        // None of the refused calls filled cell (0, 0).
        Assert.False(field.IsBlock_Stop(0, 0));

        field.SetStopBlock(0, 0, 1, goBlock);
        Assert.True(field.IsBlock_Stop(0, 0));
        // A block made with 2 reads back as colour 3, since 0 is what empty and outside cells
        // return.
        Assert.Equal(3, field.GetBlockColor(0, 0));
        // The block moves to the world position for column 0, row 0, depth 1 and stores those grid
        // numbers.
        Assert.Equal(new Vector3(field.GetStopBlockX(0), field.GetStopBlockY(0), field.GetStopBlockZ(1)), goBlock.transform.position);
        Game_Block_Base block = goBlock.GetComponent<Game_Block_Base>();
        Assert.Equal((0, 0, 1), (block.GetBlockPosX(), block.GetBlockPosY(), block.GetBlockPosZ()));

        GameObject goOther = field.MakeBlock(0);
        field.SetStopBlock(0, 0, 0, goOther);
        Assert.Same(goBlock.transform, goOther.transform.parent);
        // A second block set on a filled cell is parented under the first and leaves the cell's
        // colour unchanged.
        Assert.Equal(3, field.GetBlockColor(0, 0));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { (1, 0), (-1, 0), (0, 20) }.Select(c => field.GetBlockColor(c.Item1, c.Item2)));
    }

    [Fact]
    public void GridPositionsGiveCellsAndPercentsCountedHalfACellOn()
    {
        Play.ToGame();
        Game_FieldManager field = Game_FieldManager.GetInst();
        float fCell = Game_FieldManager.sc_fFieldGrid_ShiftX;
        Assert.Equal(3, field.GetGridX(field.GetStopBlockX(3) + fCell));
        // By default the result is clamped into the field, so -1 becomes 0, 30 becomes 6 and in y
        // 30 becomes 19; passing false returns the raw cell.
        Assert.Equal(-1, field.GetGridX(field.GetStopBlockX(0) - fCell, false));
        Assert.Equal(0, field.GetGridX(field.GetStopBlockX(0) - fCell));
        Assert.Equal(6, field.GetGridX(field.GetStopBlockX(30)));
        Assert.Equal(29, field.GetGridX(field.GetStopBlockX(30), false));

        Assert.Equal(3, field.GetGridY(field.GetStopBlockY(3) + fCell));
        Assert.Equal(0, field.GetGridY(field.GetStopBlockY(0), false));
        Assert.Equal(-2, field.GetGridY(field.GetStopBlockY(-2), false));
        Assert.Equal(0, field.GetGridY(field.GetStopBlockY(-2)));
        Assert.Equal(19, field.GetGridY(field.GetStopBlockY(30)));

        // In these cases the percent grows with how far the position lies past the given cell: one
        // column past gives 0.5, none gives 0, and five past is held at 1.
        Assert.Equal(new[] { 0.5f, 0f, 1f }, new[] { (2, 3), (3, 3), (0, 5) }.Select(c => field.GetGridX_Percent(c.Item1, field.GetStopBlockX(c.Item2))));
        Assert.Equal(new[] { 0.5f, 0f, 1f }, new[] { (2, 3), (3, 3), (0, 5) }.Select(c => field.GetGridY_Percent(c.Item1, field.GetStopBlockY(c.Item2))));
    }

    [Fact]
    public void TurnIntoTheWallIsRefused()
    {
        // The first piece of an easy game is B, the V: turned about Z at the left wall, its arms
        // would leave the field.
        Play.ToGame("UpArrow");
        // Two presses put the piece against the left wall.
        Play.Lines("LeftArrow LeftArrow");
        var before = Play.Falling();
        string log = Play.Lines("Q 15");
        Assert.Contains("[audio] sound eGame_Stone_NG", log);
        // The refused turn plays the NG sound instead of the turn sound and leaves the shape as it
        // was.
        Assert.DoesNotContain("eGame_Stone_Turn", log);
        Assert.Equal(Play.Shape(before), Play.Shape(Play.Falling()));
    }

    [Fact]
    public void TwoRowsFilledAtOnceScoreTheComboSquared()
    {
        Play.ToGame();
        Game_FieldManager field = Game_FieldManager.GetInst();
        for (int y = 0; y < 2; y++)
        {
            // Fills rows 0 and 1 directly in the field, without any falling piece.
            for (int x = 0; x < Game_Info.GetGridSizeX(); x++) field.SetStopBlock(x, y, 0, field.MakeBlock(0));
        }
        string log = Play.Lines("DownArrow:20 60");
        // Dropping the falling piece lets both full rows clear together: 100 × 2² = 400, with a
        // single vanish sound for the pair.
        Assert.Equal(400, Game_Info.GetScore_Now());
        Assert.Equal(1, Play.Count(log, "[audio] sound eGame_Stone_Vanish"));
    }
}
