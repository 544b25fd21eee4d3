/*
 * Adds a button that throws away the next hex group and spawns a new one. It costs coins, and the
 * price doubles after each use. When coins are short, one rewarded video can pay instead.
 * TrashClick starts MoveToTrash, which shrinks the group into the button; Trashed then charges,
 * destroys and schedules Spawn. CreateNextHexGroup colours the new group to match the cells around
 * its drop spot. GameManager.Instance.IsPowerUpAble works as a lock, cleared when a trash starts
 * and set again in Spawn. The price survives a quit only when the game was playing or paused.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrashController : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs key and the starting price. A price read at load is reset to 20 in storage
    /// straight away.
    /// </summary>
    const string PrefsTrashPrice = "TrashPrice";
    const int DefaultPrice = 20;

    /// <summary>
    /// Static, so it lasts for the whole session across instances. It is true until one rewarded
    /// video has paid for a trash.
    /// </summary>
    public static bool TrashForRV = true;
    public Image bgHexImage;
    public Image capImage;
    public Text priceText;
    public GameObject trashAnimPreb;
    public GameObject coinPrice;
    public GameObject rvPrice;
    public CoinManager coinManager;
    public GameObject numberOfTrash;
    private Button trashButton;
    private HexGridManager hexGridManager;
    /// <summary>
    /// The scale the group shrinks toward as it flies into the button.
    /// </summary>
    private Vector2 targetScale = new Vector2(0.05f, 0.05f);
    private GameObject trashAnim;
    private int price = DefaultPrice;
    PanelManager panelManager;

    /// <summary>
    /// The world position of the button, used as the target of the flight.
    /// </summary>
    private Vector2 trashPosition;

    void Awake() {
        panelManager = GameObject.Find("Canvas").GetComponent<PanelManager>();
        hexGridManager = GameObject.Find("HexGridManager").GetComponent<HexGridManager>();
        trashButton = GetComponent<Button>();

        RestoreTrashPrice();
    }

    void RestoreTrashPrice() {
        // Reads the saved price, then writes the default back. So a stored price is used by one
        // load only, unless OnApplicationQuit stores it again. Example: quit while playing at 80
        // gives price 80 on the next Awake, with 20 stored.
        price = PlayerPrefs.GetInt(PrefsTrashPrice, DefaultPrice);

        PlayerPrefs.SetInt(PrefsTrashPrice, DefaultPrice);
    }

    void Start () {
        RefreshTrashPosition();
	}

    private void RefreshTrashPosition() {
        // Takes the button's transform position as a screen point. It is re-read in MoveToTrash in
        // case the layout moved.
        trashPosition = Camera.main.ScreenToWorldPoint(GetComponent<RectTransform>().transform.position);
    }

    void OnEnable() {
        Refresh();
    }

    public void Refresh() {
        priceText.text = price.ToString();

        // Example: Coin 15, price 20 and TrashForRV true show the video icon. Once TrashForRV is
        // false, the coin icon shows even when coins are short.
        if (coinManager.Coin < price && TrashForRV) {
            coinPrice.SetActive(false);
            rvPrice.SetActive(true);
        }
        else {
            coinPrice.SetActive(true);
            rvPrice.SetActive(false);
        }

        // The button stays disabled and greyed until tutorial tip 2 is recorded.
        if (gameObject.activeInHierarchy) {
            if (TipController.IsTip2Completed()) {
                trashButton.interactable = true;
                transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }
            else {                
                trashButton.interactable = false;
                transform.GetChild(0).GetComponent<Image>().color = trashButton.colors.disabledColor;
            }
        }
    }

    private GameObject GetNextHexGroup() {
        return hexGridManager.nextHexGroup;
    }

    public void TrashClick() {
        // Ignored while power-ups are locked, while the grid manager reports Spawnable, or while
        // the next group is held by the player.
        if (!GameManager.Instance.IsPowerUpAble || hexGridManager.Spawnable || GetNextHexGroup().GetComponent<HexGroupControl>().IsGrabed)
            return;

        if (coinManager.Coin >= price) {
            GameManager.Instance.IsPowerUpAble = false;
                // Disabling its control stops the player from dragging the group during the
                // flight.
                GetNextHexGroup().GetComponent<HexGroupControl>().enabled = false;

            StartCoroutine(MoveToTrash(0.02f));
        }
        else {
            if (TrashForRV) {
                // The callback runs with the video result. Only a true result trashes the group.
                MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.AddOnceProp, AddOnceTrashCallBack);
            }
            else {
                panelManager.ShowShopPanel("MainScreen", "NotEnoughCoins");   
            }
        }
    }

    void AddOnceTrashCallBack(bool result) {
        if (result) {
            GameManager.Instance.IsPowerUpAble = false;
            // Uses up the one video trash for this session.
            TrashForRV = false;
            numberOfTrash.SetActive(true);
            GetNextHexGroup().GetComponent<HexGroupControl>().enabled = false;

            StartCoroutine(MoveToTrash(0.02f, true));
        }
    }
    IEnumerator MoveToTrash(float waitTime, bool usedWithRV = false) {
        numberOfTrash.SetActive(false);
        bgHexImage.enabled = false;
        capImage.enabled = false;
        RefreshTrashPosition();
        trashAnim = Instantiate(trashAnimPreb, trashPosition, trashAnimPreb.transform.rotation);
        // Each step moves position and scale deltaTime*20 of the way to the target. At deltaTime
        // 0.016 that is 32% of the remaining gap. The flight stops within 0.04 units. Assigning a
        // Vector2 to position sets z to 0.
        while (Vector2.Distance(GetNextHexGroup().transform.position, trashPosition) > 0.04f) {
            GetNextHexGroup().transform.localScale = Vector3.Lerp(GetNextHexGroup().transform.localScale, targetScale, Time.deltaTime * 20);
            GetNextHexGroup().transform.position = Vector2.Lerp(GetNextHexGroup().transform.position, trashPosition, Time.deltaTime * 20);
            yield return new WaitForSeconds(waitTime);
        }

        Trashed(usedWithRV);
    }

    void Trashed(bool usedWithRV = false) {
        GetComponent<AudioSource> ().Play ();

        // Coins are taken only when there are enough. So a video-paid trash with Coin below price
        // costs nothing, yet still doubles the price.
        if (coinManager.Coin >= price) {
            coinManager.Coin -= price;
        }

        Destroy (GetNextHexGroup ());
        // The new group appears 0.2 s later. The animation is removed, and the button images come
        // back, after 0.1 s.
        Invoke("Spawn", 0.2f);
        GetComponent<Button>().OnDeselect(null);
        Invoke ("DestroyAnimation", 0.1f);

        // The sequence runs 20, 40, 80 and on. The price resets only through the storage rule in
        // RestoreTrashPrice.
        price = price * 2;

        Refresh ();
    }

    void Spawn() {
        var nextHexGroup = CreateNextHexGroup();
        hexGridManager.Spawn(nextHexGroup);
        // Releasing the lock here keeps other power-ups blocked until the replacement exists.
        GameManager.Instance.IsPowerUpAble = true;
    }
    /// <summary>
    /// Picks a random available group and asks where it would land. It finds the landing cell's
    /// neighbours and picks a colour number from them. It returns null when no group is available
    /// or no drop position is found; with no drop position, CustomHexNumber gets -1 and null and
    /// does nothing.
    /// </summary>
    GameObject CreateNextHexGroup(GameObject tmpNextHexGroup = null) {
        int matchNumber = -1;
        List<HexGridPos> nearestHexs = null;
        HexGridManager.PatternAndColumn firstDropPosition = null;

        List<GameObject> availableHexGroups = hexGridManager.GetAvialableHexGroups();
        if (availableHexGroups.Count > 0)
        {
            GameObject nextHexGroup;
            // The int overload of Random.Range excludes its maximum, so every index is valid.
            nextHexGroup = availableHexGroups[Random.Range(0, availableHexGroups.Count)];
            firstDropPosition = hexGridManager.GetAvialableSpacePosition(nextHexGroup);
            if (firstDropPosition != null)
            {
                tmpNextHexGroup = Instantiate(nextHexGroup);
                tmpNextHexGroup.transform.SetParent(hexGridManager.gameObject.transform);
                HexGridPos HexPlacePos = GetHexPlacePos(firstDropPosition);
                nearestHexs = GetNearestHexs(HexPlacePos.y, HexPlacePos.x);
                matchNumber = GetMatchNumber(nearestHexs);

                if (matchNumber == -1)
                {
                    for (int i = 0; i < nearestHexs.Count; i++)
                    {
                        // No two neighbours match, so each neighbour is compared with its own
                        // neighbours. The first such pair gives the number, and both loops stop.
                        List<HexGridPos> nearestToNearestHexs = GetNearestHexs(nearestHexs[i].y, nearestHexs[i].x);
                        for (int j = 0; j < nearestToNearestHexs.Count; j++)
                        {
                            if (hexGridManager.hexGrid[nearestHexs[i].x, nearestHexs[i].y].GetComponent<Hex>().HexNumber == hexGridManager.hexGrid[nearestToNearestHexs[j].x, nearestToNearestHexs[j].y].GetComponent<Hex>().HexNumber)
                            {
                                matchNumber = hexGridManager.hexGrid[nearestHexs[i].x, nearestHexs[i].y].GetComponent<Hex>().HexNumber;
                                break;
                            }
                        }
                        if (matchNumber != -1)
                        {
                            break;
                        }
                    }
                }
            }

            CustomHexNumber(matchNumber, tmpNextHexGroup, nearestHexs);

        }
        return tmpNextHexGroup;

    }

    void CustomHexNumber(int matchedNumber, GameObject tmpNextHexGroup, List<HexGridPos> nearestHexs) {

        // Needs a match or at least one neighbour. The colour is the matched number, or else the
        // first neighbour's number.
        if (matchedNumber != -1 || (nearestHexs != null && nearestHexs.Count != 0))
        {
            int color = -1;
            if (matchedNumber != -1)
                color = matchedNumber;
            else
                color = hexGridManager.hexGrid[nearestHexs[0].x, nearestHexs[0].y].GetComponent<Hex>().HexNumber;

            // hexPrefabs is indexed by number - 1, so HexNumber 1 uses element 0. Slots 0, 1 and 2
            // each get a copy, and a fourth slot gets one only when the group's name is
            // "HexGroup4(Clone)".
            GameObject hexInSlot1 = Instantiate(hexGridManager.hexPrefabs[
                color - 1], tmpNextHexGroup.transform.GetChild(0).GetChild(1).transform);
            hexInSlot1.transform.SetParent(tmpNextHexGroup.transform.GetChild(0).GetChild(1).transform);
            hexInSlot1.transform.parent.gameObject.GetComponent<Hex>().HexNumber = color;
            GameObject hexInSlot0 = Instantiate(hexGridManager.hexPrefabs[
            color - 1], tmpNextHexGroup.transform.GetChild(0).GetChild(0).transform);
            hexInSlot0.transform.SetParent(tmpNextHexGroup.transform.GetChild(0).GetChild(0).transform);
            // Slot 0's Hex number is set only on the no-match path. With a match, it keeps its
            // existing number.
            if (matchedNumber == -1)
                hexInSlot0.transform.parent.gameObject.GetComponent<Hex>().HexNumber = color;

            GameObject hexInSlot2 = Instantiate(hexGridManager.hexPrefabs[
            color - 1], tmpNextHexGroup.transform.GetChild(0).GetChild(2).transform);
            hexInSlot2.transform.SetParent(tmpNextHexGroup.transform.GetChild(0).GetChild(2).transform);
            hexInSlot2.transform.parent.gameObject.GetComponent<Hex>().HexNumber = color;
            if (tmpNextHexGroup.name == "HexGroup4(Clone)")
            {
                GameObject hexInSlot3 = Instantiate(hexGridManager.hexPrefabs[
                color - 1], tmpNextHexGroup.transform.GetChild(0).GetChild(3).transform);
                hexInSlot3.transform.SetParent(tmpNextHexGroup.transform.GetChild(0).GetChild(3).transform);
                hexInSlot3.transform.parent.gameObject.GetComponent<Hex>().HexNumber = color;
            }
        }

    }

    /// <summary>
    /// Compares every pair i &lt; j and returns the first equal number. Example: numbers [3,5,3]
    /// return 3 at pair (0,2). Lists of zero or one item return -1.
    /// </summary>
    int GetMatchNumber(List<HexGridPos> nearestHexs) {
        for (int i = 0; i < nearestHexs.Count - 1; i++)
        {
            for (int j = i + 1; j < nearestHexs.Count; j++)
            {
                if (hexGridManager.hexGrid[nearestHexs[i].x, nearestHexs[i].y].GetComponent<Hex>().HexNumber == hexGridManager.hexGrid[nearestHexs[j].x, nearestHexs[j].y].GetComponent<Hex>().HexNumber)
                {
                    return hexGridManager.hexGrid[nearestHexs[j].x, nearestHexs[j].y].GetComponent<Hex>().HexNumber;
                }
            }
        }
        return -1;
    }

    HexGridPos GetHexPlacePos(HexGridManager.PatternAndColumn patternAndColumn)
    {
        // Scans the column from row 0 and returns two rows before the first occupied one. Example:
        // row 6 occupied first gives (column, 4). An empty column gives row 15.
        for (int row = 0; row < HexGridManager.row; row++)
        {
            if (hexGridManager.hexGrid[patternAndColumn.column, row] != null)
                return new HexGridPos(patternAndColumn.column, row - 2);
        }
        return new HexGridPos(patternAndColumn.column, 15);
    }

    List<HexGridPos> GetNearestHexs(int row, int column) {
        List<HexGridPos> nearestHexs = new List<HexGridPos>();
        // Five offsets in (column, row) form, with no downward one. Diagonals step one row and the
        // vertical steps two. Example: row 4, column 3 gives (2,3), (2,5), (3,6), (4,5) and (4,3).
        // IsValue filters which ones are kept.
        HexGridPos leftDown = new HexGridPos(column - 1, row - 1),
                   leftUp = new HexGridPos(column - 1, row + 1),
                   up = new HexGridPos(column, row + 2),
                   rightUp = new HexGridPos(column + 1, row + 1),
                   rightDown = new HexGridPos(column + 1, row - 1);
        if (leftDown.IsValue(hexGridManager) == true)
            nearestHexs.Add(leftDown);
        if (leftUp.IsValue(hexGridManager) == true)
            nearestHexs.Add(leftUp);
        if (up.IsValue(hexGridManager) == true)
            nearestHexs.Add(up);
        if (rightUp.IsValue(hexGridManager) == true)
            nearestHexs.Add(rightUp);
        if (rightDown.IsValue(hexGridManager) == true)
            nearestHexs.Add(rightDown);
        return nearestHexs;
    }

    private void StoreTrashPrice()
    {
        PlayerPrefs.SetInt(PrefsTrashPrice, price);
    }

    void OnApplicationQuit() {
        // On a quit outside play or pause, the default written in RestoreTrashPrice stays stored.
        if (GameManager.Instance.IsPlay() || GameManager.Instance.IsPause()) {
            StoreTrashPrice();
        }
    }

    void DestroyAnimation() {
        // Brings back the button images hidden when MoveToTrash started.
        Destroy (trashAnim);
        bgHexImage.enabled = true;
        capImage.enabled = true;
    }
}
