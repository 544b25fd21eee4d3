using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One engine runs per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as a player would, in the scenes that example/ builds: the
/// engine is reset and PlayerPrefs point at a new file.
/// </summary>
public abstract class GameTest
{
    protected readonly string DataPath;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        EngineHost.Reset();
        DataPath = Path.Combine(Path.GetTempPath(), "hexmerge-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        EngineHost.PersistentDataPath = DataPath;
        EngineHost.UsePrefsFile(Path.Combine(DataPath, "prefs.txt"));
        EngineHost.LogWriter = Log;
        ADInterface.VideoWatched = true;
        TabTale.PublisherSdk.PaysPurchases = false;
        StarterPackManager.StarterPackShowed = false;
        Commands.Quit = false;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Starts at the splash scene and runs until the Main scene has opened.
    /// </summary>
    protected static void Launch()
    {
        Scenes.Register();
        EngineHost.LoadScene(0);
        EngineHost.RunSeconds(2.5f);
    }

    /// <summary>
    /// A returning player who has finished the tutorial and collected today's bonus, on the
    /// home screen.
    /// </summary>
    protected static void LaunchPastTutorial()
    {
        PlayerPrefs.SetInt(TipController.KeyTipStatus, 3);
        PlayerPrefs.SetInt(GlobalVariableInfor.GetRewardOfNew, 1);
        PlayerPrefs.SetString("lastDailyBonusDate", DateTime.UtcNow.ToString("M/dd/yyyy", CultureInfo.InvariantCulture));
        Launch();
    }

    protected static string Run(string line)
    {
        return Commands.Run(line);
    }

    protected static GameObject Find(string name)
    {
        foreach (GameObject gameObject in EngineHost.SceneObjects())
        {
            if (gameObject && gameObject.name == name)
            {
                return gameObject;
            }
        }
        return null;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static HexGridManager Grid
    {
        get { return GameObject.Find("HexGridManager").GetComponent<HexGridManager>(); }
    }

    protected static int Coins
    {
        get { return PlayerPrefs.GetInt(CoinManager.CoinKey, 0); }
    }

    /// <summary>
    /// Writes a board and a next group in the layout StoreHexGrid uses: rows 0..15 joined by ";",
    /// each seven numbers; cells are given as (column, row, number).
    /// </summary>
    protected static void StoreBoard(string nextGroup, params int[] cells)
    {
        int[,] board = new int[HexGridManager.column, HexGridManager.row];
        for (int i = 0; i < cells.Length; i += 3)
        {
            board[cells[i], cells[i + 1]] = cells[i + 2];
        }
        string[] rows = new string[HexGridManager.row];
        for (int r = 0; r < HexGridManager.row; r++)
        {
            string[] row = new string[HexGridManager.column];
            for (int c = 0; c < HexGridManager.column; c++)
            {
                row[c] = board[c, r].ToString();
            }
            rows[r] = string.Join(",", row);
        }
        PlayerPrefs.SetString(HexGridManager.PrefsHexGridString, string.Join(";", rows));
        PlayerPrefs.SetString(HexGridManager.PrefsHexGroupString, nextGroup);
    }

    /// <summary>
    /// Starts the app again on the same preferences and data, as a second run of the same player.
    /// </summary>
    protected void Relaunch()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = DataPath;
        EngineHost.UsePrefsFile(Path.Combine(DataPath, "prefs.txt"));
        Launch();
    }

    protected static int[] FullBoardExcept(params int[] empty)
    {
        return FullColumnsExcept(0, HexGridManager.column - 1, empty);
    }

    // Numbers 1 + row % 3 give every pair of neighbours different numbers, so nothing merges.
    protected static int[] FullColumnsExcept(int first, int last, params int[] empty)
    {
        var cells = new List<int>();
        for (int column = first; column <= last; column++)
        {
            for (int row = 1 - column % 2; row < HexGridManager.row; row += 2)
            {
                bool skip = false;
                for (int i = 0; i < empty.Length; i += 2)
                {
                    skip |= empty[i] == column && empty[i + 1] == row;
                }
                if (!skip)
                {
                    cells.AddRange(new[] { column, row, 1 + row % 3 });
                }
            }
        }
        return cells.ToArray();
    }

    /// <summary>
    /// A full board but for a diagonal slot at the bottom, (1,0) (2,1) (3,2), that the next group
    /// 5-6-5 fills, and (3,0) that no group fits.
    /// </summary>
    protected static void StoreBoardWithOneLastSlot()
    {
        StoreBoard("5,6,5", FullBoardExcept(1, 0, 2, 1, 3, 2, 3, 0));
    }

    /// <summary>
    /// Resumes the stored game and drops the next group into the slot: no group fits after it.
    /// </summary>
    protected static void FillTheLastSlot()
    {
        Run("click WelcomeResumeButton");
        Run("drag 1.925 -1.59 1.283 -1.0");
        Run("wait 2");
    }

    protected static int Cell(int column, int row)
    {
        Transform hex = Grid.hexGrid[column, row];
        return hex ? hex.GetComponent<Hex>().HexNumber : 0;
    }
}
