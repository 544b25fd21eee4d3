/*
 * Keeps a one-turn undo snapshot of the hex board and the waiting hex group, and drives the undo
 * button's look. UpdateHexGrid stores the snapshot twice: in static fields and as PlayerPrefs
 * strings. Awake reloads those strings at most once per app run. Undo rebuilds the board and the
 * next group from the static copy. It spends one stored undo, or first earns one through a
 * rewarded video. The UndoUsed flag is set by Undo and cleared by the next UpdateHexGrid, so undo
 * stays disabled until a new snapshot exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UndoController : MonoBehaviour
{
    public const string PrefsSavedHexGrid = "SavedHexGrid";
    public const string PrefsSavedHexGroup = "SavedHexGroup";
    public const string PrefsUndoUsed = "UndoUsed";
    public const string PrefsUndoQty = "undo";

    /// <summary>
    /// This is static, as the snapshot is, so both survive scene reloads and the saved snapshot is
    /// read from PlayerPrefs at most once per app run.
    /// </summary>
    public static bool Restored;

    public HexGridManager hexGridManager;
    public GameObject hexagon;
    public Text number;
    public Image video;
    public Image undoIcon;
    public Image hexBtnBg;
    public Button undoButton;

    /// <summary>
    /// Indexed [column, row], like the live grid. A 0 means an empty cell, and Undo rebuilds only
    /// positive entries.
    /// </summary>
    static int[,] savedHexGrid = new int[HexGridManager.column, HexGridManager.row];

    static HexGroupStore savedNextHexGroup = new HexGroupStore();

    CoinManager coinManager;

    PanelManager panelManager;

    public bool UndoUsed
    {
        get { return PlayerPrefs.GetInt(PrefsUndoUsed, 0) == 1; }
        set { PlayerPrefs.SetInt(PrefsUndoUsed, value ? 1 : 0); }
    }

    public static int UndoQty()
    {
        return PlayerPrefs.GetInt(PrefsUndoQty, 0);
    }

    void Awake()
    {
        coinManager = GameObject.Find("Coin").GetComponent<CoinManager>();
        panelManager = GameObject.Find("Canvas").GetComponent<PanelManager>();

        RestoreSavedHexGrid();
    }

    void RestoreSavedHexGrid()
    {
        if (Restored
            || string.IsNullOrEmpty(PlayerPrefs.GetString(PrefsSavedHexGrid, null)))
        {
            return;
        }

        // The flag is set before parsing, so a string that fails to parse is not tried again in
        // the same run.
        Restored = true;

        // Rows are split on ';' and cells on ','. The outer piece becomes the first array index,
        // matching how UpdateHexGrid writes the string.
        var savedHexGridStrings = PlayerPrefs.GetString(PrefsSavedHexGrid).Split(';');

        int savedHexGridStringIndex = 0;
        foreach (var hexGridRowStr in savedHexGridStrings)
        {
            int savedHexGridNumberIndex = 0;
            foreach (var hexGridNumberStr in hexGridRowStr.Split(','))
            {
                var hexGridNum = int.Parse(hexGridNumberStr);

                if (hexGridNum != 0)
                {
                    savedHexGrid[savedHexGridStringIndex, savedHexGridNumberIndex] = hexGridNum;
                }

                savedHexGridNumberIndex++;
            }

            savedHexGridStringIndex++;
        }

        // The group string has the form "name;n1,n2,...". Piece 0 is the saved object name and
        // piece 1 holds the hex numbers in child order.
        var savedNextHexGroupSplit = PlayerPrefs.GetString(PrefsSavedHexGroup).Split(';');
        savedNextHexGroup.gameObjectName = savedNextHexGroupSplit[0];
        foreach (var savedHexGroupNumber in savedNextHexGroupSplit[1].Split(','))
        {
            savedNextHexGroup.numbers.Add(int.Parse(savedHexGroupNumber));
        }
    }

    void OnEnable()
    {
        Refresh();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Refresh();
    }

    /// <summary>
    /// There are three outcomes. The button is disabled when tip 2 is incomplete, undo was already
    /// used since the last snapshot, or the grid is empty. It is enabled with the stock count shown
    /// when undos are stored. It is enabled with the video icon when no undos are stored but
    /// InternetChecker reports a connection, and disabled otherwise.
    /// </summary>
    public void Refresh()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        var isTip2Completed = TipController.IsTip2Completed();
        if (isTip2Completed)
        {
            //if use one time cannot use until generate new grid
            if (UndoUsed || hexGridManager.IsHexGridEmpty())
            {
                Disable();
                return;
            }

            //if has prop
            if (PlayerPrefs.GetInt(PrefsUndoQty, 0) > 0)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 1f;
                number.text = PlayerPrefs.GetInt(PrefsUndoQty, 0).ToString();
                video.gameObject.SetActive(false);
                hexBtnBg.gameObject.SetActive(true);
                undoIcon.gameObject.SetActive(true);
                undoButton.interactable = true;
            }
            else
            {
                if (InternetChecker.Status())
                {
                    gameObject.GetComponent<CanvasGroup>().alpha = 1f;
                    video.gameObject.SetActive(true);
                    undoIcon.gameObject.SetActive(true);
                    hexBtnBg.gameObject.SetActive(false);
                    number.text = string.Empty;
                    undoButton.interactable = true;
                }
                else
                {
                    Disable();
                }
            }
        }
        else
        {
            Disable();
        }
    }

    /// <summary>
    /// The button still shows either the stored count or the video icon, depending on stock, at
    /// half alpha.
    /// </summary>
    private void Disable()
    {
        undoButton.interactable = false;
        undoIcon.gameObject.SetActive(true);
        gameObject.GetComponent<CanvasGroup>().alpha = 0.5f;
        if (PlayerPrefs.GetInt(PrefsUndoQty, 0) > 0)
        {
            hexBtnBg.gameObject.SetActive(true);
            video.gameObject.SetActive(false);
            number.text = (PlayerPrefs.GetInt(PrefsUndoQty, 0).ToString());
        }
        else
        {
            hexBtnBg.gameObject.SetActive(false);
            video.gameObject.SetActive(true);
            number.text = string.Empty;
        }
    }

    public void UpdateHexGrid(Transform[,] hexGrid, GameObject nextHexGroup)
    {
        var stringHexGrid = string.Empty;
        // store last turn board
        for (int i = 0; i < HexGridManager.column; i++)
        {
            for (int j = 0; j < HexGridManager.row; j++)
            {
                if (hexGrid[i, j] != null)
                {
                    savedHexGrid[i, j] = hexGrid[i, j].GetComponent<Hex>().HexNumber;
                    stringHexGrid += hexGrid[i, j].GetComponent<Hex>().HexNumber;
                }
                else
                {
                    savedHexGrid[i, j] = 0;
                    stringHexGrid += "0";
                }

                // The literals assume 16 cells per row and 7 rows. With those sizes, separators
                // fall only between entries, e.g. "0,3,...,0;...".
                if (j < 15)
                {
                    stringHexGrid += ",";
                }
            }

            if (i < 6)
            {
                stringHexGrid += ";";
            }
        }

        PlayerPrefs.SetString(PrefsSavedHexGrid, stringHexGrid);

        // The name saved here includes Unity's "(Clone)" suffix, which Undo strips again when it
        // looks up the prefab.
        var stringNextGrid = nextHexGroup.name + ";";

        // store next grid
        var length = hexGridManager.nextHexGroup.transform.GetChild(0).childCount;
        savedNextHexGroup.gameObjectName = nextHexGroup.name;
        savedNextHexGroup.numbers.Clear();
        for (int i = 0; i < hexGridManager.nextHexGroup.transform.GetChild(0).childCount; i++)
        {
            savedNextHexGroup.numbers.Add(hexGridManager.nextHexGroup.transform.GetChild(0).GetChild(i).GetComponent<Hex>().HexNumber);
            stringNextGrid += hexGridManager.nextHexGroup.transform.GetChild(0).GetChild(i).GetComponent<Hex>().HexNumber;
            if (i < length - 1)
            {
                stringNextGrid += ",";
            }
        }
        PlayerPrefs.SetString(PrefsSavedHexGroup, stringNextGrid);

        // Clearing the flag after a fresh snapshot is what lets Refresh re-enable the button.
        UndoUsed = false;
    }

    public void UndoClick()
    {
        // Clicks are ignored while power-ups are locked, including during Undo's slide-in
        // animation, and while hexGridManager.Spawnable is true.
        if (!GameManager.Instance.IsPowerUpAble || hexGridManager.Spawnable)
        {
            return;
        }

        if (PlayerPrefs.GetInt(PrefsUndoQty, 0) > 0)
        {
            Undo();
            return;
        }

        // The button stays non-interactable until the ad callback runs, which blocks repeat
        // requests.
        undoButton.interactable = false;
        MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.AddOnceProp, AddOnceUndoCallBack);

    }

    void AddOnceUndoCallBack(bool result)
    {
        undoButton.interactable = true;
        if (result)
        {
            // Adds one undo that Undo spends straight away, so the stock ends where it started.
            // Refresh then sees UndoUsed and disables the button.
            PlayerPrefs.SetInt(PrefsUndoQty, PlayerPrefs.GetInt(PrefsUndoQty, 0) + 1);
            Undo();
            Refresh();
        }
    }

    void Undo()
    {
        // Power-ups stay locked until MoveFirstPosition finishes, so a second undo or another
        // power-up cannot start mid-rebuild.
        GameManager.Instance.IsPowerUpAble = false;
        UndoUsed = true;
        PlayerPrefs.SetInt(PrefsUndoQty, PlayerPrefs.GetInt(PrefsUndoQty, 0) - 1);

        //to del  inactive obj
        hexGridManager.DeleteAllHex();
        // to del animate object
        for (var i = 2; i < hexGridManager.transform.childCount; i++)
        {
            Destroy(hexGridManager.transform.GetChild(i).gameObject);
        }

        // restore last turn board
        for (int i = 0; i < HexGridManager.column; i++)
        {
            for (int j = 0; j < HexGridManager.row; j++)
            {
                if (savedHexGrid[i, j] > 0)
                {
                    GameObject newHex = Instantiate(hexagon);
                    newHex.transform.position = hexGridManager.GetPosition(new HexGridPos(i, j));
                    hexGridManager.hexGrid[i, j] = newHex.transform;
                    newHex.transform.SetParent(hexGridManager.transform);
                    newHex.GetComponent<Hex>().enabled = true;
                    newHex.GetComponent<AudioSource>().enabled = true;
                    newHex.GetComponent<Hex>().HexNumber = savedHexGrid[i, j];
                }
            }
        }
        // Connections are rebuilt only after every saved hex has been placed in hexGrid.
        hexGridManager.connectionManager.MakeConnections();

        // destroy next grid
        Destroy(hexGridManager.nextHexGroup);

        // restore next grid
        GameObject newHexGroup = null;
        for (int i = 0; i < hexGridManager.hexGroupPrefabs.Length; i++)
        {
            // Instantiate appends "(Clone)", which is 7 characters. Dropping the last 7 characters
            // of the stored name, e.g. "GroupL(Clone)" becomes "GroupL", gives the prefab name to
            // match.
            if (hexGridManager.hexGroupPrefabs[i].name == savedNextHexGroup.gameObjectName.Remove(savedNextHexGroup.gameObjectName.Length - 7))
            {
                newHexGroup = Instantiate(hexGridManager.hexGroupPrefabs[i]);
                newHexGroup.transform.SetParent(hexGridManager.gameObject.transform);
            }
        }
        hexGridManager.Spawn(newHexGroup);

        // Saved numbers are copied onto the new group's hexes by child index, the same order
        // UpdateHexGrid read them in.
        for (var i = 0; i < hexGridManager.nextHexGroup.transform.GetChild(0).childCount; i++)
        {
            hexGridManager.nextHexGroup.transform.GetChild(0).GetChild(i).GetComponent<Hex>().HexNumber = savedNextHexGroup.numbers[i];
        }

        Disable();
        StartCoroutine(MoveFirstPosition());
    }

    IEnumerator MoveFirstPosition()
    {
        float tPos = 0f;
        // The group is lifted 3 units and then slides back down. Adding 3 × deltaTime each frame
        // takes about a third of a second, and Lerp clamps t, so it ends exactly on the start
        // height.
        hexGridManager.nextHexGroup.transform.position = new Vector3(hexGridManager.nextHexGroup.transform.position.x, hexGridManager.nextHexGroup.transform.position.y + 3, hexGridManager.nextHexGroup.transform.position.z);
        var startPosition = hexGridManager.nextHexGroup.transform.position;
        var finalPosition = new Vector3(startPosition.x, startPosition.y - 3, startPosition.z);
        while (tPos < 1f)
        {
            tPos += 3f * Time.deltaTime;
            hexGridManager.nextHexGroup.transform.position = Vector3.Lerp(startPosition, finalPosition, tPos);
            yield return null;
        }
        // DefaultPos is recorded only after the slide ends, so the group returns to its resting
        // spot rather than a mid-animation one.
        hexGridManager.nextHexGroup.GetComponent<HexGroup>().DefaultPos = hexGridManager.nextHexGroup.transform.position;
        GameManager.Instance.IsPowerUpAble = true;
    }

    /// <summary>
    /// Holds the waiting group's object name and its hex numbers in child order.
    /// </summary>
    class HexGroupStore
    {
        public string gameObjectName;
        public List<int> numbers = new List<int>();
    }
}
