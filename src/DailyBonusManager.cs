/*
 * Runs the daily bonus popup. The saved BonusIndex picks either a coin bonus of 25 or an undo
 * bonus of 2. Collect grants the base amount; the double button plays a rewarded video and, if it
 * succeeds, grants 50 coins or 4 undos. Every grant ends in Close, which stamps today's date
 * through DailyDate and closes the panel through PanelManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusManager : MonoBehaviour
{
    public CoinManager coinManager;
    public Button doubleRVButton;

    private PanelManager panelManager;

    public GameObject coinBonus;
    public GameObject undoBonus;

    DailyDate dailyDate;

    const int DefaultCoinBonus = 25;
    const int DefaultUndoBonus = 2;
    void Start()
    {
        // Both components are found on the object named Canvas, and Close uses them, so Start must
        // run before any close.
        panelManager = GameObject.Find("Canvas").GetComponent<PanelManager>();
        dailyDate = GameObject.Find("Canvas").GetComponent<DailyDate>();
    }

    void OnEnable()
    {
        // Only switches on the matching view; nothing here turns the other one off.
        if (PlayerPrefs.GetInt("BonusIndex", 0) == 0)
        {
            coinBonus.SetActive(true);
        }
        else
        {
            undoBonus.SetActive(true);
        }
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClickCloseButton()
    {
        Close();
    }

    /// <summary>
    /// 关闭本界面
    /// </summary>
    private void Close()
    {
        dailyDate.SetDate();
        panelManager.CloseDailyBonusPanel();
    }

    void Update()
    {
        // Escape closes this popup only when it was the last one opened, so it stays open while
        // another popup sits on top.
        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.PanelMngr.IsLastOpenedPopup(this.gameObject))
        {
            Close();
        }
    }

    public void OnClickCollectButton()
    {
        if (PlayerPrefs.GetInt("BonusIndex", 0) == 0)
        {
            CollectCoin(DefaultCoinBonus);
        }
        else
        {
            CollectUndo(DefaultUndoBonus);
        }
    }

    string GetRvType()
    {
        if (PlayerPrefs.GetInt("BonusIndex", 0) == 0)
        {
            return "25CoinsDailyBonus";
        }
        else
        {
            return "2UndoDailyBonus";
        }
    }

    public void OnClickDoubleButton()
    {
        // Disabled while the video request is pending, which blocks repeat taps. The callback
        // turns it back on whether or not the reward was earned.
        doubleRVButton.interactable = false;

        MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(
            ADType.RewardVideoAD,
            ADSpot.DoublePrice,
            DoublePriceCallBack);
    }

    void DoublePriceCallBack(bool result)
    {
        doubleRVButton.interactable = true;
        if (result)
        {
            if (PlayerPrefs.GetInt("BonusIndex", 0) == 0)
            {
                CollectCoin(50);
            }
            else
            {
                CollectUndo(4);
            }
        }
    }

    private void CollectCoin(int coin)
    {
        this.coinManager.Coin += coin;
        OnClickCloseButton();
    }

    private void CollectUndo(int undo)
    {
        // A missing undo key reads as 0, so the first grant simply stores the bonus amount.
        int undoNum = PlayerPrefs.GetInt("undo") + undo;
        PlayerPrefs.SetInt("undo", undoNum);
        OnClickCloseButton();
    }
}
