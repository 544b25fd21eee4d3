/*
 * End-to-end tests of the hex-merge board, each built on GameTest. A test writes a board and a
 * next group to PlayerPrefs, launches past the tutorial and resumes, then drives input either as
 * text commands through Run ("drag", "tap", "wait") or frame by frame through EngineHost mouse
 * calls. Assertions read the live grid cell by cell, where cell (column, row) sits at world
 * (column × XStep, row × YStepHalf), and then read scores, coins and prefs. Helpers at the end
 * turn world points into screen points, poll frames, and collect shadows and connection links.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests : GameTest
{
    /// <summary>
    /// World spacing of the grid: one column is XStep wide and one row index is YStepHalf high, so
    /// two cells of the same column, two rows apart, are 2 × YStepHalf apart; cell (2,13) sits at
    /// about (1.283, 4.817).
    /// </summary>
    const float XStep = 0.64173f;
    const float YStepHalf = 0.3705f;
    /// <summary>
    /// World point where the next group waits; every drag and tap starts here, written as 1.925
    /// -1.59 in the command strings.
    /// </summary>
    static readonly Vector2 Rotator = new Vector2(1.925f, -1.59f);

    [Fact]
    public void PlaceGroup_HexesRiseToTopFreeCellsShadowsShowWhileHeldAndANewGroupFollows()
    {
        // A 5 at (2,15) blocks the top of column 2, so the group's centre stops at (2,13) and its
        // side hexes stop at row 14 of columns 1 and 3.
        StoreBoard("1,2,3", 2, 15, 5);
        Resume();
        GameObject group = Grid.nextHexGroup;

        // Hold stays pressed without releasing, so the shadows of the held group can be read
        // before it is placed.
        Hold(2 * XStep, 2f);
        Assert.Equal(new[] { "1,14", "2,13", "3,14" }, ActiveShadowCells(group));
        Release(2 * XStep, 2f);
        Run("wait 2");

        Assert.Equal(5, Cell(2, 15));
        Assert.Equal(1, Cell(2, 13));
        Assert.Equal(2, Cell(3, 14));
        Assert.Equal(3, Cell(1, 14));
        Assert.Empty(ActiveShadowCells(group));
        Assert.NotEqual(group, Grid.nextHexGroup);
        Assert.Equal(Rotator, (Vector2)Grid.nextHexGroup.transform.position);
    }

    [Fact]
    public void PlaceGroup_DropBelowTheLineOrWhereItDoesNotFitReturnsToTheRotator()
    {
        // Columns 1 to 3 are full except (1,0), (2,1) and (3,0), where no three-hex group fits;
        // columns 0 and 4 to 6 stay empty.
        StoreBoard("4,5,6", FullColumnsExcept(1, 3, 1, 0, 2, 1, 3, 0));
        Resume();
        GameObject group = Grid.nextHexGroup;

        // x 3.21 is column 5 (3.21 / XStep ≈ 5.0), but y -1.9 lies below row 0, so the drop is
        // refused and the same group goes back.
        Run("drag 1.925 -1.59 3.21 -1.9");
        Run("wait 1");
        Assert.Equal(group, Grid.nextHexGroup);
        Assert.Equal(Rotator, (Vector2)group.transform.position);

        // Column 2 has no room for the group, so no shadow shows, release sends the group back,
        // and (2,1) stays empty.
        Hold(2 * XStep, 2f);
        Assert.Empty(ActiveShadowCells(group));
        Release(2 * XStep, 2f);
        Run("wait 1");
        Assert.Equal(group, Grid.nextHexGroup);
        Assert.Equal(Rotator, (Vector2)group.transform.position);
        Assert.Equal(0, Cell(2, 1));

        // Column 5 is odd and starts at row 0, so its top cell is 14 and the side hexes go to row
        // 15 of columns 4 and 6: the first number goes in the centre, the second to the right, the
        // third to the left.
        Drop(5);
        Assert.Equal(4, Cell(5, 14));
        Assert.Equal(5, Cell(6, 15));
        Assert.Equal(6, Cell(4, 15));
        Assert.NotEqual(group, Grid.nextHexGroup);
    }

    [Fact]
    public void PlaceGroup_DroppedBetweenCellsSnapsToTheNearestValidCell()
    {
        StoreBoard("1,2,3");
        Resume();
        GameObject group = Grid.nextHexGroup;

        // x 1.75 is 2.73 columns (1.75 / XStep), between columns 2 and 3; the group snaps to
        // column 3 and its hexes land at (3,14), (4,15) and (2,15).
        Run("drag 1.925 -1.59 1.75 0.33");
        Run("wait 2");

        AssertNear(3 * XStep, group.transform.position.x);
        AssertNear(4 * YStepHalf, group.transform.position.y);
        Assert.Equal(1, Cell(3, 14));
        Assert.Equal(2, Cell(4, 15));
        Assert.Equal(3, Cell(2, 15));
        // Each landed hex transform must sit on its cell's grid point, within AssertNear's 0.001.
        foreach (int[] cell in new[] { new[] { 3, 14 }, new[] { 4, 15 }, new[] { 2, 15 } })
        {
            AssertNear(cell[0] * XStep, Grid.hexGrid[cell[0], cell[1]].position.x);
            AssertNear(cell[1] * YStepHalf, Grid.hexGrid[cell[0], cell[1]].position.y);
        }
    }

    [Fact]
    public void Rotate_TapTurnsTheGroupSixtyDegreesWithItsHexesUpright()
    {
        StoreBoard("1,2,3,4");
        Resume();
        GameObject group = Grid.nextHexGroup;

        // A tap on the rotator turns the group by -60 degrees, which eulerAngles reads back as
        // 300.
        Run("tap 1.925 -1.59");
        Run("wait 0.5");

        Assert.Equal(300f, group.transform.eulerAngles.z, 1);
        // GetChild(0) holds the hexes; each must keep a world angle near 0, and SignedAngle maps
        // readings such as 359.98 to -0.02 so they compare with 0.
        foreach (Transform hex in group.transform.GetChild(0))
        {
            Assert.Equal(0f, SignedAngle(hex.rotation.eulerAngles.z), 1);
        }
        Assert.Equal(Rotator, (Vector2)group.transform.position);
    }

    [Fact]
    public void Rotate_TurnedGroupLandsInTurnedCellsAndATapDuringATurnAddsAnother()
    {
        StoreBoard("1,2,3,4");
        Resume();

        Run("tap 1.925 -1.59");
        Run("wait 0.5");
        // After the turn the four numbers land in turned cells: 1 in the centre at (3,14), 3 at
        // (3,12) under it, and 2 and 4 at row 15 on either side.
        Drop(3);
        Assert.Equal(1, Cell(3, 14));
        Assert.Equal(3, Cell(3, 12));
        Assert.Equal(2, Cell(4, 15));
        Assert.Equal(4, Cell(2, 15));

        GameObject next = Grid.nextHexGroup;
        // The second tap comes while the first turn is still running; the expected 240 shows that
        // it is added rather than dropped.
        Run("tap 1.925 -1.59");
        Run("tap 1.925 -1.59");
        Run("wait 0.5");
        Assert.Equal(240f, next.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void Merge_ThreeEqualBecomeOneHigherScoredAndLinkedToItsEqualNeighbour()
    {
        // The group's two 3s meet the 3 at (2,15); three 3s merge into a 4 there and score 3 × 3 =
        // 9, and the group's 2 ends at (1,12).
        StoreBoard("3,3,2", 2, 15, 3, 1, 14, 4, 3, 14, 1);
        Resume();

        Drop(2);

        Assert.Equal(4, Cell(2, 15));
        Assert.Equal(0, Cell(2, 13));
        Assert.Equal(0, Cell(3, 12));
        Assert.Equal(2, Cell(1, 12));
        Assert.Equal(9, Find<ScoreManager>().Score);
        Assert.Equal("9", TextOf("ScoreText"));
        // The new 4 at (2,15) links to the 4 already at (1,14), and that link is the only one
        // between hexes on the board.
        Assert.True(Linked(2, 15, 1, 14));
        Assert.Equal(1, BoardLinkCount());
    }

    [Fact]
    public void Merge_ThirdMergeOfATurnPopsAComboThatPaysACoinAndTenPoints()
    {
        // Dropping 1,1,5 at column 2 sets off a chain: the 1s make a 2, the 2s make a 3 and the 3s
        // make a 4. Each merge scores its number times three tiles (3, 6, 9), and the third merge
        // adds the combo's 10.
        StoreBoard("1,1,5", 3, 14, 1, 2, 15, 2, 4, 15, 2, 1, 14, 3, 0, 15, 3);
        Resume();
        int coins = Coins;

        // A wait of 0 skips Drop's wait so the combo popup can be polled while the chain is still
        // running.
        Drop(2, 0f);
        Assert.True(WaitUntil(() => Find("Combo(Clone)") != null, 5f));
        Assert.Equal("连击!", TextOf("Combo(Clone)"));
        Run("wait 3");

        Assert.Equal(4, Cell(0, 15));
        Assert.Equal(5, Cell(1, 14));
        Assert.Equal(3 + 6 + 9 + 10, Find<ScoreManager>().Score);
        Assert.Equal(coins + 1, Coins);
        Assert.Equal((coins + 1).ToString(), TextOf("HudCoinText"));
    }

    [Fact]
    public void Merge_ReachingAHundredPointsFliesInACoin()
    {
        // Twelve 8s from Cells plus the group's 8 make thirteen equal tiles; they merge into one 9
        // at (0,15) for 13 × 8 = 104 points, which passes 100.
        StoreBoard("8,1,2", Cells(8, 0, 15, 1, 14, 2, 15, 3, 14, 4, 15, 5, 14, 6, 15, 0, 13, 1, 12, 3, 12, 4, 13, 5, 12));
        Resume();
        int coins = Coins;

        Drop(2);

        Assert.Equal(13 * 8, Find<ScoreManager>().Score);
        Assert.Equal(9, Cell(0, 15));
        Assert.Equal(coins + 1, Coins);
    }

    [Fact]
    public void Merge_TilesBelowAMergeRiseToCloseTheGap()
    {
        // The 3s merge into a 4 at (1,14); the 1 and 2 lower in column 2 then move up one cell
        // each (rows 11 to 13 and 9 to 11), and the position asserts check that their transforms
        // moved as well.
        StoreBoard("3,4,6", 1, 14, 3, 2, 15, 5, 2, 13, 3, 2, 11, 1, 2, 9, 2);
        Resume();

        Drop(1);

        Assert.Equal(4, Cell(1, 14));
        Assert.Equal(0, Cell(1, 12));
        Assert.Equal(5, Cell(2, 15));
        Assert.Equal(1, Cell(2, 13));
        Assert.Equal(2, Cell(2, 11));
        Assert.Equal(4, Cell(2, 9));
        Assert.Equal(0, Cell(2, 7));
        AssertNear(13 * YStepHalf, Grid.hexGrid[2, 13].position.y);
        AssertNear(9 * YStepHalf, Grid.hexGrid[2, 9].position.y);
    }

    [Fact]
    public void Bomb_MergedNinesBlastTheCellsAroundScoreAndTheBoardSettles()
    {
        StoreBoard("9,9,2", 2, 15, 9, 3, 14, 1, 5, 14, 1, 5, 12, 2, 5, 10, 3);
        Resume();
        GameObject group = Grid.nextHexGroup;

        Drop(2, 0f);
        // A number above Hex.maxHexNumber at (2,15) marks the bomb made from the merged nines; its
        // transform is kept so the test can check afterwards that the object was destroyed.
        Assert.True(WaitUntil(() => Cell(2, 15) > Hex.maxHexNumber, 3f));
        Transform bomb = Grid.hexGrid[2, 15];
        Run("wait 4");

        // This relies on the Unity Object == operator, which treats a destroyed object as null.
        Assert.True(bomb == null);
        Assert.Equal(0, Cell(2, 15));
        Assert.Equal(0, Cell(1, 14));
        Assert.Equal(0, Cell(3, 14));
        Assert.Equal(2, Cell(5, 14));
        Assert.Equal(3, Cell(5, 12));
        Assert.Equal(0, Cell(5, 10));
        Assert.Equal(9 * 3 + 10 + 10 * 10, Find<ScoreManager>().Score);
        Assert.NotEqual(group, Grid.nextHexGroup);
    }

    [Fact]
    public void GameOver_NoFittingGroupCountsTheScoreUpKeepsBestsAndShowsTheRedPacket()
    {
        // Filling the slot (1,0), (2,1), (3,2) leaves only (3,0), where no group fits, so the game
        // ends on the stored score of 250.
        StoreBoardScored(250, "4,5,6", FullBoardExcept(1, 0, 2, 1, 3, 2, 3, 0));
        Resume();
        Assert.Null(Find("RedPacketCanvas(Clone)"));

        Drop(2, 0f);
        Assert.True(WaitUntil(() => Find("GameOver").activeInHierarchy, 3f));
        Run("wait 0.1");
        // Read 0.1 s into the game-over screen, the score text is still counting up toward 250.
        int midway = int.Parse(TextOf("GameOverScoreText"));
        Run("wait 2");

        Assert.InRange(midway, 1, 249);
        Assert.Equal("250", TextOf("GameOverScoreText"));
        Assert.Equal("最高分 250", TextOf("GameOverBestText"));
        Assert.Equal(250, PlayerPrefs.GetInt(ScoreManager.PrefsBestScore));
        Assert.Equal(250, PlayerPrefs.GetInt(ScoreManager.PrefsBestScore24));
        Assert.NotNull(Find("RedPacketCanvas(Clone)"));
        Assert.Equal(1, DontDestroyOnloadObject.GameCount);
    }

    [Fact]
    public void GameOver_KeepsAHigherBestAndReplacesA24HourBestOlderThanADay()
    {
        PlayerPrefs.SetInt(ScoreManager.PrefsBestScore, 400);
        PlayerPrefs.SetInt(ScoreManager.PrefsBestScore24, 300);
        // Under the invariant culture that GameTest sets, this date is 30 hours old, so the
        // 24-hour best of 300 has expired and 250 replaces it, while the all-time 400 stays.
        PlayerPrefs.SetString(ScoreManager.PrefsBestScore24Date, DateTime.Now.AddHours(-30).ToString());
        StoreBoardScored(250, "4,5,6", FullBoardExcept(1, 0, 2, 1, 3, 2, 3, 0));
        Resume();

        Drop(2);

        Assert.Equal("最高分 400", TextOf("GameOverBestText"));
        Assert.Equal(400, PlayerPrefs.GetInt(ScoreManager.PrefsBestScore));
        Assert.Equal(250, PlayerPrefs.GetInt(ScoreManager.PrefsBestScore24));
    }

    [Fact]
    public void GameOver_WithoutRedPacketsANewGameBeginsAndTheGameCountsOnce()
    {
        // BuildSetting.Instance is shared, so the finally block puts the flag back even when an
        // assertion fails.
        bool showRedGift = BuildSetting.Instance.showRedGift;
        try
        {
            BuildSetting.Instance.showRedGift = false;
            StoreBoardScored(250, "4,5,6", FullBoardExcept(1, 0, 2, 1, 3, 2, 3, 0));
            Resume();
            HexGridManager oldGrid = Grid;

            Drop(2);

            // Game over without the red packet destroys the old HexGridManager; Grid looks up the
            // new, empty one by name.
            Assert.True(oldGrid == null);
            Assert.True(Grid.IsHexGridEmpty());
            Assert.True(Find("Home").activeSelf);
            Assert.False(Find("GameOver").activeSelf);
            Assert.Null(Find("RedPacketCanvas(Clone)"));
            Assert.Equal("", PlayerPrefs.GetString(HexGridManager.PrefsHexGridString));
            Assert.Equal(1, DontDestroyOnloadObject.GameCount);
        }
        finally
        {
            BuildSetting.Instance.showRedGift = showRedGift;
        }
    }

    [Fact]
    public void Spawn_OnANearlyFullBoardOffersOnlyTheGroupThatFits()
    {
        // Besides the slot, (6,1), (6,3) and (6,5) are empty, so after the drop a group still fits
        // and the game goes on.
        StoreBoard("4,5,6", FullBoardExcept(1, 0, 2, 1, 3, 2, 3, 0, 6, 1, 6, 3, 6, 5));
        Resume();

        Drop(2);

        Assert.False(Find("GameOver").activeSelf);
        Assert.Equal("HexGroup3(Clone)", Grid.nextHexGroup.name);
        Assert.Equal(Rotator, (Vector2)Grid.nextHexGroup.transform.position);
    }

    [Fact]
    public void StoreRestore_APauseKeepsTheBoardNextGroupAndScoreForTheNextLaunch()
    {
        StoreBoard("3,3,2", 2, 15, 3, 1, 14, 4, 3, 14, 1);
        Resume();
        Drop(2);
        // The board, next group and score are captured as strings so they can be compared after
        // the engine restarts.
        string board = Board();
        string next = GroupNumbers();
        string score = TextOf("ScoreText");

        Run("pause");
        // Relaunch resets the engine but keeps the prefs file and data path, so the restored game
        // can only come from what the pause saved.
        Relaunch();

        Assert.True(Find("WelcomeBack").activeInHierarchy);
        Run("click WelcomeResumeButton");
        Assert.Equal(board, Board());
        Assert.Equal(next, GroupNumbers());
        Assert.Equal(score, TextOf("ScoreText"));
    }

    [Fact]
    public void Tutorial_FirstRunShowsDragThenTapTipsThenEndsAfterMergesAndUnlocksTools()
    {
        // Seed 1 fixes the random groups, so the tutorial's drops play out the same way each run.
        Run("seed 1");
        Launch();
        Run("click PlayButton");
        Run("wait 0.5");
        Animator tip = Find("Tip").GetComponent<Animator>();
        Assert.True(Find("Thumb").activeInHierarchy);
        // The Animator keeps its triggers in order, so the last one is the tip currently shown.
        Assert.Equal("TipThumbDrag", tip.triggers[tip.triggers.Count - 1]);
        AssertToolsLocked(true);

        Run("drag 1.925 -1.59 1.925 2");
        Run("wait 2");
        // KeyTipStatus moves to 1 after the first drag, to 2 after the first tap and to 3 when the
        // tutorial is complete.
        Assert.Equal(1, PlayerPrefs.GetInt(TipController.KeyTipStatus));
        Assert.True(Find("Thumb").activeInHierarchy);
        Assert.Equal("TipThumbTap", tip.triggers[tip.triggers.Count - 1]);
        AssertToolsLocked(true);

        Run("tap 1.925 -1.59");
        Run("wait 0.5");
        Assert.Equal(2, PlayerPrefs.GetInt(TipController.KeyTipStatus));
        Assert.False(Find("Thumb").activeInHierarchy);

        // Drops cycle through columns 2, 4, 1, 5, 3 until the tutorial counts as complete,
        // stopping after 30.
        for (int drop = 0; drop < 30 && !TipController.IsTipCompleted(); drop++)
        {
            Drop(new[] { 2, 4, 1, 5, 3 }[drop % 5]);
        }
        Assert.Equal(3, PlayerPrefs.GetInt(TipController.KeyTipStatus));
        Assert.Null(Find("Tip"));
        AssertToolsLocked(false);
    }

    /// <summary>
    /// Skips the tutorial and today's bonus, then continues the board stored in PlayerPrefs from
    /// the welcome-back screen.
    /// </summary>
    static void Resume()
    {
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");
    }

    /// <summary>
    /// Sets "Times" to the number of whole hundreds in the score (250 gives 2), next to the last
    /// score.
    /// </summary>
    static void StoreBoardScored(int score, string nextGroup, int[] cells)
    {
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, score);
        PlayerPrefs.SetInt("Times", score / 100);
        StoreBoard(nextGroup, cells);
    }

    /// <summary>
    /// Drags from the rotator to (column × XStep, 2), formatted in the invariant culture so
    /// decimals use a dot; a wait of 0 or less returns at once so a test can poll mid-animation.
    /// </summary>
    static void Drop(int column, float wait = 3f)
    {
        Run(string.Format(CultureInfo.InvariantCulture, "drag 1.925 -1.59 {0} 2", column * XStep));
        if (wait > 0f)
        {
            Run(string.Format(CultureInfo.InvariantCulture, "wait {0}", wait));
        }
    }

    /// <summary>
    /// Presses on the rotator and moves to (x, y) in 12 equal steps, one frame each, without
    /// releasing.
    /// </summary>
    static void Hold(float x, float y)
    {
        EngineHost.MouseDown(ToScreen(Rotator));
        EngineHost.Frame();
        for (int i = 1; i <= 12; i++)
        {
            EngineHost.MouseMove(ToScreen(Vector2.Lerp(Rotator, new Vector2(x, y), i / 12f)));
            EngineHost.Frame();
        }
    }

    static void Release(float x, float y)
    {
        EngineHost.MouseUp(ToScreen(new Vector2(x, y)));
        EngineHost.Frame();
    }

    static Vector3 ToScreen(Vector2 world)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(world.x, world.y, 0f));
    }

    /// <summary>
    /// Polls once per frame and counts each frame as 1/60 s, so 3 seconds allow about 180 frames;
    /// the check after the loop also counts a condition met on the last frame.
    /// </summary>
    static bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (float waited = 0f; waited < seconds; waited += 1f / 60f)
        {
            if (condition())
            {
                return true;
            }
            EngineHost.Frame();
        }
        return condition();
    }

    static void AssertNear(float expected, float actual)
    {
        Assert.InRange(actual, expected - 0.001f, expected + 0.001f);
    }

    /// <summary>
    /// Maps an angle in 0..360 to -180..180, so 300 becomes -60.
    /// </summary>
    static float SignedAngle(float angle)
    {
        return angle > 180f ? angle - 360f : angle;
    }

    static void AssertToolsLocked(bool locked)
    {
        foreach (string tool in new[] { "HammerButton", "TrashButton", "UndoButton" })
        {
            Assert.Equal(!locked, Find(tool).GetComponent<Button>().interactable);
        }
    }

    /// <summary>
    /// Converts each active shadow's world position to "column,row" by dividing by the grid steps
    /// and rounding, so (1.283, 5.187) gives "2,14"; sorting makes the result independent of child
    /// order.
    /// </summary>
    static List<string> ActiveShadowCells(GameObject group)
    {
        var cells = new List<string>();
        foreach (Transform shadow in group.GetComponentInChildren<ShadowsController>().transform)
        {
            if (shadow.gameObject.activeSelf)
            {
                cells.Add(Mathf.RoundToInt(shadow.position.x / XStep) + "," + Mathf.RoundToInt(shadow.position.y / YStepHalf));
            }
        }
        cells.Sort(StringComparer.Ordinal);
        return cells;
    }

    static bool Linked(int column1, int row1, int column2, int row2)
    {
        int id1 = Grid.hexGrid[column1, row1].gameObject.GetInstanceID();
        int id2 = Grid.hexGrid[column2, row2].gameObject.GetInstanceID();
        foreach (ConnectionController link in Links())
        {
            // A link holds two instance ids, so either order counts as a match.
            if ((link.numberInstanceId1 == id1 && link.numberInstanceId2 == id2) || (link.numberInstanceId1 == id2 && link.numberInstanceId2 == id1))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts only links whose two ends are both hexes still on the grid, leaving out links on
    /// merged or destroyed hexes.
    /// </summary>
    static int BoardLinkCount()
    {
        var ids = new HashSet<int>();
        foreach (Transform hex in Grid.hexGrid)
        {
            if (hex)
            {
                ids.Add(hex.gameObject.GetInstanceID());
            }
        }
        int count = 0;
        foreach (ConnectionController link in Links())
        {
            if (ids.Contains(link.numberInstanceId1) && ids.Contains(link.numberInstanceId2))
            {
                count++;
            }
        }
        return count;
    }

    static IEnumerable<ConnectionController> Links()
    {
        foreach (GameObject candidate in EngineHost.SceneObjects())
        {
            // Destroyed scene objects test false and are skipped before GetComponent is called.
            var link = candidate ? candidate.GetComponent<ConnectionController>() : null;
            if (link != null)
            {
                yield return link;
            }
        }
    }

    /// <summary>
    /// Gives every (column, row) pair the same number: Cells(8, 0, 15, 1, 14) yields 0,15,8,
    /// 1,14,8.
    /// </summary>
    static int[] Cells(int number, params int[] columnRows)
    {
        var cells = new List<int>();
        for (int i = 0; i < columnRows.Length; i += 2)
        {
            cells.AddRange(new[] { columnRows[i], columnRows[i + 1], number });
        }
        return cells.ToArray();
    }

    /// <summary>
    /// Reads every cell, column by column; a cell without a hex reads 0.
    /// </summary>
    static string Board()
    {
        var cells = new List<string>();
        for (int column = 0; column < HexGridManager.column; column++)
        {
            for (int row = 0; row < HexGridManager.row; row++)
            {
                cells.Add(Cell(column, row).ToString());
            }
        }
        return string.Join(",", cells);
    }

    /// <summary>
    /// Returns the group's name, then ":" and the numbers of the hexes under its first child,
    /// joined by commas.
    /// </summary>
    static string GroupNumbers()
    {
        var numbers = new List<string>();
        foreach (Transform hex in Grid.nextHexGroup.transform.GetChild(0))
        {
            numbers.Add(hex.GetComponent<Hex>().HexNumber.ToString());
        }
        return Grid.nextHexGroup.name + ":" + string.Join(",", numbers);
    }
}
