/*
 * Shows the red-packet popup and pays into the saved balance. Awake wires the buttons and loads
 * today's target, cap and balance, and removes the popup when the balance already reaches the
 * target or the cap. Start then opens a packet at once when a rain, sign-in, lottery or task flag
 * is set. Otherwise it shows the newcomer view, or the cash view, whose open button first needs a
 * rewarded ad. Opening computes the amount, raises today's reward count, saves the new balance and
 * shows it with the amount still needed to reach the target. Closing destroys the parent object
 * and, after a lost game, returns to the Main scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// 判断领取红包类型展示界面：新人红包或是现金红包
/// </summary>
public class RedGiftPanel : MonoBehaviour
{
    #region 变量，字段
    [Header("新人红包")]
    [SerializeField] private GameObject m_RedPacketForNew;
    [SerializeField] private Button m_OpenButtonOfNew;

    [Header("现金红包")]
    [SerializeField] private GameObject m_RedPacketForCash;
    [SerializeField] private Text m_TipsForCash;
    [SerializeField] private Button m_OpenButtonOfCash;
    [SerializeField] private Button m_CloseButtonOfCash;

    [Header("打开红包")]
    [SerializeField] private GameObject m_OpenedRedPacket;
    [SerializeField] private Text m_GetCashText;
    [SerializeField] private Text m_BalanceText;
    [SerializeField] private Text m_TipsForOpened;
    [SerializeField] private Button m_CloseButtonOfOpen;

    private bool isGetRewardOfNew;
    private float deltaCash;
    private GameObject curObj;

    private int index_TargetMoney;
    private int index_UpperLimit;
    /// <summary>
    /// Cumulative day number; above 7, the cash formula switches to the last upper-limit ratio.
    /// </summary>
    private int m_CumulativeDays;
    private float targetMoney;
    private float today_UpperLimit;
    private float m_HaveMoney;
    /// <summary>
    /// Today's cap: the target times today's ratio, rounded to two places. Payouts are clipped so
    /// the balance stops at it.
    /// </summary>
    private double maxMoney_Today;
    /// <summary>
    /// Amount of the packet being opened; CalculateGetMoney adds it to the saved balance in both
    /// branches.
    /// </summary>
    private double redPacketAmount;
    private float resultRewardCash;//无条件返现金额
    private float m_MultiplyPercent;//不同阶段下，倍增比例
    private float resultCount;//当前红包金额总数 
    #endregion

    #region Unity周期函数
    private void Awake()
    {
        m_OpenButtonOfNew.onClick.AddListener(() =>
        {
            ShowRedPacketInfor();
        });
        m_OpenButtonOfCash.onClick.AddListener(() =>
        {

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LevelPacket_Click, "通关红包参与", "0");
            GameInfoEvent.SendGameEvent(GameEventType.LevelPacket_Click, "通关红包参与", "0");

            ADInterface.Instance.SendADVideoEvent(ADType.RedGift, ADSpot.RewardVideoAD_OpenRedGift, (result) =>
            {
                if (!result) return;

                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LevelPacket_Finish, "通关红包完成", "0");
                GameInfoEvent.SendGameEvent(GameEventType.LevelPacket_Finish, "通关红包完成", "0");
                ShowRedPacketInfor();
            });
        });

        m_CloseButtonOfCash.onClick.AddListener(() =>
        {
            Destroy(transform.parent.gameObject);

            if (PlayerPrefs.GetInt("Lose", 0) == 1)
            {
                //死亡得分红包返回主页
                SceneManager.LoadScene("Main");
                PlayerPrefs.SetInt("Lose", 0);
            }

        });

        m_CloseButtonOfOpen.onClick.AddListener(() =>
        {
            Destroy(transform.parent.gameObject);

            if (PlayerPrefs.GetInt("Lose", 0) == 1)
            {
                //死亡得分红包返回主页
                SceneManager.LoadScene("Main");
                PlayerPrefs.SetInt("Lose", 0);
            }

        });


        // Runs in Awake so that Start and the open buttons work with today's values.
        GetTodayInfor();

    }

    private void Start()
    {
        // Any of these flags means the popup was opened as a reward from that source, so it skips
        // the choice views and pays out straight away.
        if (GlobalVariableInfor.isPlayRedPacketRain ||
            GlobalVariableInfor.isDailySignIn ||
            GlobalVariableInfor.GetRedPacketByLottery ||
            GlobalVariableInfor.isTaskRevive)
        {
            ShowRedPacketInfor();
            return;
        }

        JudgeDisplayNewOrCashRedPacket();
    }



    /// <summary>
    /// 判断当前打开的是新人红包还是现金红包
    /// </summary>
    private void JudgeDisplayNewOrCashRedPacket()
    {
        isGetRewardOfNew = GlobalVariableInfor.JudgeIsGetRewardOfNew();
        if (isGetRewardOfNew)
        {
            ShowWhichPanel(false, true, false);
            // The tip shows the remaining gap: a target of 20 and a balance of 12.5 give 7.50.
            deltaCash = targetMoney - m_HaveMoney;
            m_TipsForCash.text = "-> 再赚取" + deltaCash.ToString("f2") + "元可提现 <-";
        }
        else
        {
            ShowWhichPanel(true, false, false);
        }
    }

    /// <summary>
    /// 展示当前红包金额
    /// </summary>
    private void ShowRedPacketInfor()
    {
        ShowWhichPanel(false, false, true);
        CalculateGetMoney();
    }
    #endregion


    #region 功能函数

    /// <summary>
    /// 获取当天累计信息
    /// </summary>
    void GetTodayInfor()
    {
        GlobalVariableInfor.Days = GlobalVariableInfor.GetCumulativeDays();
        m_CumulativeDays = GlobalVariableInfor.GetCumulativeDays();

        //步骤1
        index_TargetMoney = GlobalVariableInfor.GetIndexOfRedPacket(GlobalVariableInfor.G_TartgetMoneyIndex);
        targetMoney = GlobalVariableInfor.G_TargetMoney[index_TargetMoney];
        Debug.Log("当前进度目标线 ： " + targetMoney);

        //步骤2
        index_UpperLimit = m_CumulativeDays - 1 >= 6 ? 6 : m_CumulativeDays - 1;
        today_UpperLimit = GlobalVariableInfor.GP_UpperLimit[index_UpperLimit];
        Debug.Log("今天的目标上限比例 ： " + today_UpperLimit);


        // A target of 20 and a ratio of 0.6 give a cap of 12.00.
        maxMoney_Today = Math.Round(targetMoney * today_UpperLimit, 2);
        Debug.Log("今天能达到的最大目标线  :" + maxMoney_Today);

        GlobalVariableInfor.RewardCount_Toady = GlobalVariableInfor.GetRewardCountOfDays();
        Debug.Log("今天累计获取奖励次数 " + GlobalVariableInfor.RewardCount_Toady);

        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);
        Debug.Log("当前拥有金额 ：" + m_HaveMoney);


        // A balance within 1% of the target (19.8 for a target of 20), or at today's cap, makes
        // the popup remove its parent object.
        if (m_HaveMoney >= targetMoney * 0.99f || m_HaveMoney >= maxMoney_Today)
        {
            Destroy(transform.parent.gameObject);
        }
    }


    /// <summary>
    /// 计算当前领取的金额
    /// </summary>
    void CalculateGetMoney()
    {
        isGetRewardOfNew = GlobalVariableInfor.JudgeIsGetRewardOfNew();
        if (!isGetRewardOfNew)
        {
            // Marking the newcomer packet as claimed before paying keeps it to one payout; later
            // openings take the cash branch.
            PlayerPrefs.SetInt(GlobalVariableInfor.GetRewardOfNew, 1);

            // The newcomer amount is a fixed share of the target, rounded to two places.
            redPacketAmount = Math.Round(targetMoney * GlobalVariableInfor.Init_PerCent, 2);
            Debug.Log("新人红包金额 ：" + redPacketAmount);

            m_GetCashText.text = redPacketAmount.ToString("f2") + "元";

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.StarterPacket, "新手红包领取", "0");
            GameInfoEvent.SendGameEvent(GameEventType.StarterPacket, "新手红包领取", "0");

        }
        else
        {
            m_GetCashText.text = CalculateCashRedPacket().ToString("f2") + "元";
        }
        // The count is raised after the amount is computed, so the formula sees how many packets
        // came before this one.
        GlobalVariableInfor.RewardCount_Toady++;

        // The day number is joined to the key, so each cumulative day keeps its own count.
        PlayerPrefs.SetInt(GlobalVariableInfor.GetCumulativeDays() + GlobalVariableInfor.RewardCount_ToadyKey, GlobalVariableInfor.RewardCount_Toady);
        // Both branches leave the payout in redPacketAmount, because CalculateCashRedPacket stores
        // it in the field. This line adds that payout to the balance last read.
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, (float)redPacketAmount + m_HaveMoney);

        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);
        m_BalanceText.text = "红包余额\n <b><size=50>" + m_HaveMoney.ToString("f2") + " 元</size></b>";

        deltaCash = targetMoney - m_HaveMoney;
        m_TipsForOpened.text = "-> 再赚取" + deltaCash.ToString("f2") + "元可提现 <-";
    }

    /// <summary>
    /// 计算现金红包金额
    /// </summary>
    /// <returns></returns>
    double CalculateCashRedPacket()
    {
        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);

        // Near the target the base amount is zero, though a source flag below can still replace
        // it.
        if (m_HaveMoney >= targetMoney * 0.99f)
        {
            redPacketAmount = 0;
        }
        else
        {
            // Past day 7, the gap is measured to the table's last ratio; earlier days use today's
            // ratio.
            if (m_CumulativeDays > 7)
            {
                resultRewardCash = (float)Math.Round(Math.Abs((targetMoney * GlobalVariableInfor.GP_UpperLimit[GlobalVariableInfor.GP_UpperLimit.Length - 1] - m_HaveMoney) * GetMultiplyPercent(true)), 2);
                redPacketAmount = Mathf.Max(UnityEngine.Random.Range(0.1f, 0.2f), resultRewardCash);
            }
            else
            {
                // Stored counts 0 to 2 use the long-run multiplier, 3 to 5 the short-run one, and
                // later packets get just 0.1 to 0.2. With cap 12, balance 4 and multiplier 0.15:
                // (12 − 4) × 0.15 = 1.20, which beats the random floor.
                if (GlobalVariableInfor.RewardCount_Toady <= 2)
                {
                    resultRewardCash = (float)Math.Round(Math.Abs((targetMoney * today_UpperLimit - m_HaveMoney) * GetMultiplyPercent(true)), 2);
                    redPacketAmount = Mathf.Max(UnityEngine.Random.Range(0.1f, 0.2f), resultRewardCash);

                }
                else
                {
                    if (GlobalVariableInfor.RewardCount_Toady <= 5)
                    {
                        resultRewardCash = (float)Math.Round(Math.Abs((targetMoney * today_UpperLimit - m_HaveMoney) * GetMultiplyPercent(false)), 2);
                        redPacketAmount = Mathf.Max(UnityEngine.Random.Range(0.1f, 0.2f), resultRewardCash);
                    }
                    else
                    {
                        redPacketAmount = UnityEngine.Random.Range(0.1f, 0.2f);
                    }
                }
            }

        }

        //红包雨红包
        if (GlobalVariableInfor.isPlayRedPacketRain)
        {
            // The rain pays 0.01 per caught packet, so 37 caught gives 0.37. Each source flag is
            // cleared once used, and a later flag's amount overwrites an earlier one's.
            redPacketAmount = GlobalVariableInfor.GetRedPacketCount * 0.01f;
            GlobalVariableInfor.isPlayRedPacketRain = false;
        }
        //每日签到红包
        if (GlobalVariableInfor.isDailySignIn)
        {
            redPacketAmount = UnityEngine.Random.Range(0.2f, 0.3f);

            GlobalVariableInfor.isDailySignIn = false;
        }
        //幸运转盘红包
        if (GlobalVariableInfor.GetRedPacketByLottery)
        {
            redPacketAmount = 0.3f;

            GlobalVariableInfor.GetRedPacketByLottery = false;
        }
        //任务红包
        if (GlobalVariableInfor.isTaskRevive)
        {
            redPacketAmount = UnityEngine.Random.Range(0.2f, 0.3f);

            GlobalVariableInfor.isTaskRevive = false;
        }

        //判断这次领取后是否超出今日上限
        if ((m_HaveMoney + redPacketAmount) >= maxMoney_Today)
        {
            // Clips to the cap: with a cap of 12 and a balance of 11.8, a 0.3 packet becomes 0.2.
            redPacketAmount = Math.Abs(maxMoney_Today - m_HaveMoney);
        }

        return redPacketAmount;
    }

    /// <summary>
    /// Returns a random multiplier from one of two counters, the long-run one when isLp is true.
    /// While a counter is not above its maximum, it is raised and the higher range is returned, so
    /// with a maximum of 3 and a start of zero, four calls get it. After that, 0.01 to 0.1 is
    /// returned without counting.
    /// </summary>
    float GetMultiplyPercent(bool isLp)
    {
        if (isLp)
        {
            if (GlobalVariableInfor.LTs_Count > GlobalVariableInfor.LTs_MaxCount)
            {
                return UnityEngine.Random.Range(0.01f, 0.1f);
            }
            else
            {
                GlobalVariableInfor.LTs_Count++;
                return UnityEngine.Random.Range(0.1f, 0.2f);
            }
        }
        else
        {
            if (GlobalVariableInfor.STs_Count > GlobalVariableInfor.STs_MaxCount)
            {
                return UnityEngine.Random.Range(0.01f, 0.1f);
            }
            else
            {
                GlobalVariableInfor.STs_Count++;
                return UnityEngine.Random.Range(0.05f, 0.1f);
            }
        }
    }


    private void OnDestroy()
    {
        // A packet that removed itself at today's cap after a lost game leads back to the main
        // scene too; a close button has already done so and cleared the flag.
        if (PlayerPrefs.GetInt("Lose", 0) == 1)
        {
            SceneManager.LoadScene("Main");
            PlayerPrefs.SetInt("Lose", 0);
        }
    }

    /// <summary>
    /// 控制打开界面的状态
    /// </summary>
    /// <param name="showNew"></param>
    /// <param name="showCash"></param>
    /// <param name="showOpened"></param>
    void ShowWhichPanel(bool showNew, bool showCash, bool showOpened)
    {
        // Callers here pass exactly one true, so one view shows at a time.
        m_RedPacketForNew.SetActive(showNew);
        m_RedPacketForCash.SetActive(showCash);
        m_OpenedRedPacket.SetActive(showOpened);
    }
    #endregion
}
