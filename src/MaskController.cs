using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Globalization;

public class MaskController : MonoBehaviour
{
    public GameObject copyright;

    private DateTime firstGameTime;
    private TimeSpan span;
    private int days;
    private int UnloginDays;
    private int revivedCount = 0;
    private bool isCanRevive;
    private bool isAlreadyRevive;
    private bool isLogin;
    private bool isRefresh;

    private void Awake()
    {
        BuildSetting.Instance.IsShowCopyrightEvent += ChangeCopyright;
        GarbageCodeInterface.Instance.Next();
        //初始化广告
        ADInterface.Instance.Init();
    }

    void ChangeCopyright(bool aboutInfoActive)
    {
        copyright.SetActive(aboutInfoActive);
    }

    IEnumerator Start()
    {
        copyright.SetActive(BuildSetting.Instance.showCompanyInfo);
        yield return new WaitForSeconds(1f);
        if (BuildSetting.Instance.showRedGift)
        {
            UpdateSaveInfor();
        }
        yield return new WaitForSeconds(1f);
        HideMask();
    }

    void HideMask()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 更新本地数据
    /// </summary>
    void UpdateSaveInfor()
    {
        //1.判断复活了几天了
        for (int i = 0; i < GlobalVariableInfor.MaxDaysOfCycle; i++)
        {
            // A day, indexed from 1 to MaxDaysOfCycle, is counted as revived only when
            // IsAlreadyReviveAwardOfDays is true and IsGetAwardOfAllDays is false for it.
            isCanRevive = GlobalVariableInfor.IsGetAwardOfAllDays(i + 1);
            isAlreadyRevive = GlobalVariableInfor.IsAlreadyReviveAwardOfDays(i + 1);
            if (isAlreadyRevive && (!isCanRevive))
            {
                revivedCount++;
            }
        }

        //2.获取和计算累计天数
        //2.1获取累计天数
        if (!PlayerPrefs.HasKey(GlobalVariableInfor.FirstGameTime))
        {
            // On the first run this stores today's date at midnight in the invariant culture, so
            // the parse below works whatever the device locale.
            PlayerPrefs.SetString(GlobalVariableInfor.FirstGameTime, System.DateTime.Today.ToString(CultureInfo.InvariantCulture));
        }
        firstGameTime = Convert.ToDateTime(GlobalVariableInfor.GetFirstGameTime(), CultureInfo.InvariantCulture);

        //断签处理：当前时间大于首次登录时间的天数——已经复活的天数
        span = DateTime.Now - firstGameTime;
        // The cast truncates to whole days. For example, a stored date three days ago at midnight
        // and a current time 3.4 days later give 3.
        days = (int)(span.TotalDays);
        // A device clock set earlier than the stored date would give a negative span, so it is
        // clamped to 0.
        days = days < 0 ? 0 : days;
        // A missed streak is absorbed here. For example, days 5 and revivedCount 2 move the stored
        // date forward 3 days and leave days at 2.
        if (days > revivedCount)
        {
            PlayerPrefs.SetString(GlobalVariableInfor.FirstGameTime, firstGameTime.AddDays(days - revivedCount).ToString(CultureInfo.InvariantCulture));
            days = revivedCount;
        }
        //2.2断签后，在处理金币领取的天数
        for (int i = 0; i < GlobalVariableInfor.MaxDaysOfCycle; i++)
        {
            isCanRevive = GlobalVariableInfor.IsGetAwardOfAllDays(i + 1);
            isAlreadyRevive = GlobalVariableInfor.IsAlreadyReviveAwardOfDays(i + 1);
            // Only claimable, not-yet-revived days up to days+1 are counted. For example, days 2
            // covers days 1 to 3. CanReviveAwardCount is incremented on top of its current value,
            // not reset first.
            if (isCanRevive && (!isAlreadyRevive) && ((days + 1) >= (i + 1)))
            {
                GlobalVariableInfor.CanReviveAwardCount++;
            }
        }
        //2.3初始化累计天数最新时间
        string key = GlobalVariableInfor.CumulativeDays;
        // The stored cumulative count is 1-based, so the day of first play is day 1.
        days = days + 1;
        PlayerPrefs.SetInt(key, days);

        GlobalVariableInfor.Days = GlobalVariableInfor.GetCumulativeDays();

        //3.初始化的当前选中的天数
        GlobalVariableInfor.DefaultSelectDays = GlobalVariableInfor.Days >= GlobalVariableInfor.MaxDaysOfCycle ? GlobalVariableInfor.MaxDaysOfCycle : GlobalVariableInfor.Days;

        GlobalVariableInfor.RewardCount_Toady = GlobalVariableInfor.GetRewardCountOfDays();
        GlobalVariableInfor.LTs_Count = GlobalVariableInfor.GetLTsOrSTsCount(GlobalVariableInfor.LTs_CountKey);
        GlobalVariableInfor.STs_Count = GlobalVariableInfor.GetLTsOrSTsCount(GlobalVariableInfor.STs_CountKey);
        GC.Collect();

        //处理每日刷新的任务
        RefreshDailyInfor();
    }
    /// <summary>
    /// 处理每日需要刷新的数据
    /// </summary>
    void RefreshDailyInfor()
    {
        //处理"今天重置玩法消耗的钻石数量的字段"
        GlobalVariableInfor.ResetLotteryCount = GlobalVariableInfor.GetResetLotteryCountOfTodays();
        GlobalVariableInfor.isGetResetCount = true;

        isRefresh = GlobalVariableInfor.JudgeIsRefreshTask();
        if (isRefresh)
        {
            // When a refresh is due, the four task counters and their companion keys are deleted.
            // A marker keyed by the cumulative day concatenated with RefreshTask is then set to 1.
            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteNumberKey);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteNumberInfor);

            PlayerPrefs.DeleteKey(GlobalVariableInfor.OpenRedPacketRainNumber);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.OpenRedPacketRainNumberInfor);

            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteRedPacketCount);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteRedPacketCountInfor);

            PlayerPrefs.DeleteKey(GlobalVariableInfor.WatchVideoCount);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.WatchVideoCountInfor);

            PlayerPrefs.SetInt(GlobalVariableInfor.GetCumulativeDays() + GlobalVariableInfor.RefreshTask, 1);
        }

        if (GlobalVariableInfor.GetIsRefreshIncomeInfor())
        {
            // Float Random.Range includes both ends. The int ranges exclude the maximum:
            // totalCountByBonus is 10 to 19, wait is 1 to 3 and todayInit is 97 to 99.
            float yesterdayIncomeByAd = UnityEngine.Random.Range(10000f, 20000f);
            float historyIncome = UnityEngine.Random.Range(50000f, 80000f);

            PlayerPrefs.SetFloat(GlobalVariableInfor.YesterdayIncomeAdKey, yesterdayIncomeByAd);
            PlayerPrefs.SetFloat(GlobalVariableInfor.HistoryIncomeKey, historyIncome);

            float yesterdayIncomeByBonus = UnityEngine.Random.Range(100f, 300f);
            PlayerPrefs.SetFloat(GlobalVariableInfor.YesterdayIncomeByBonusKey, yesterdayIncomeByBonus);
            int totalCountByBonus = UnityEngine.Random.Range(10, 20);
            int wait = UnityEngine.Random.Range(1, 4);
            int todayInit = 100 - wait;
            PlayerPrefs.SetInt(GlobalVariableInfor.TotalCountByBonusKey, totalCountByBonus);
            // TodayInitByBonusKey receives wait and TodayInitForWaitByBonusKey receives todayInit.
            // For example, wait 2 stores 2 and 98.
            PlayerPrefs.SetInt(GlobalVariableInfor.TodayInitByBonusKey, wait);
            PlayerPrefs.SetInt(GlobalVariableInfor.TodayInitForWaitByBonusKey, todayInit);
        }

        // The globals are reloaded from PlayerPrefs on every run, whether or not new values were
        // rolled above.
        GlobalVariableInfor.YesterdayIncomeByAd = GlobalVariableInfor.GetIncomeOrBonus(GlobalVariableInfor.YesterdayIncomeAdKey);
        GlobalVariableInfor.HistoryIncomeByAd = GlobalVariableInfor.GetIncomeOrBonus(GlobalVariableInfor.HistoryIncomeKey);
        GlobalVariableInfor.YesterdayIncomeByBonus = GlobalVariableInfor.GetIncomeOrBonus(GlobalVariableInfor.YesterdayIncomeByBonusKey);
        GlobalVariableInfor.TotalCountByBonus = GlobalVariableInfor.GetCountByBonus(GlobalVariableInfor.TotalCountByBonusKey);
        GlobalVariableInfor.TodayInitByBonus = GlobalVariableInfor.GetCountByBonus(GlobalVariableInfor.TodayInitByBonusKey);
        GlobalVariableInfor.TodayInitForWaitByBonus = GlobalVariableInfor.GetCountByBonus(GlobalVariableInfor.TodayInitForWaitByBonusKey);

        // Days is an int concatenated with a string, so Days 3 writes the key "3" followed by
        // RefreshIncomeInfor.
        PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.RefreshIncomeInfor, 1);

    }
}
