using UnityEngine;
using System;
using System.Globalization;
using System.Text;
using System.Collections.Concurrent;

/// <summary>
/// 全局变量信息
/// 获取信息
/// </summary>
public class GlobalVariableInfor
{
    #region  复活相关的信息

    /// <summary>
    /// 计数器用来记录玩家探索深度次数 达到三次停止游戏
    /// </summary>
    public static int ReviveTaskCount = 0;

    /// <summary>
    /// 当前是否在探索模式
    /// </summary>
    public static bool isReviveTask = false;


    #endregion


    /// <summary>
    /// 记录任务完成数量转化成AdK的系数key
    /// </summary>
    public static readonly string CompletedTaskNumber = "CompletedTaskNumber";

    /// <summary>
    /// A missing key reads as 0.
    /// </summary>
    public static int GetCardCountInfor(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
    /// <summary>
    /// 判断有没有完成任务 转化AdK提示
    /// </summary>
    /// <returns></returns>
    public static bool GetCompletedTaskNumber()
    {
        // Any positive saved count counts as completed.
        return PlayerPrefs.GetInt(GlobalVariableInfor.CompletedTaskNumber, 0) > 0;
    }


    /// <summary>
    /// 冷却时间key
    /// </summary>
    public static readonly string CoolingTime = "CoolingTime";

    /// <summary>
    /// 获取记录的时间点
    /// </summary>
    /// <returns></returns>
    public static string GetRecordTime()
    {
        // When no time has been saved, returns the default DateTime formatted with the invariant
        // culture, as the saved times are.
        return PlayerPrefs.GetString(CoolingTime, new DateTime().ToString(CultureInfo.InvariantCulture));
    }



    /// <summary>
    /// 在AdK提示页面显示每日签到的key
    /// </summary>
    public static readonly string HasDailyCheck = "HasDailyCheck";

    public static bool GetHasDailyCheck()
    {
        // Reads only the in-memory CanReviveAwardCount; the HasDailyCheck key is not consulted
        // here.
        return GlobalVariableInfor.CanReviveAwardCount > 0;
    }


    /// <summary>
    /// 今天一共使用了几次转盘
    /// </summary>
    public static readonly string UseLotteryCount = "UseLotteryCount";

    /// <summary>
    ///今天使用了几次转盘
    /// </summary>
    /// <returns></returns>
    public static int GetUseLotteryCount()
    {
        // The key has no day prefix, so this count is not split by day.
        return PlayerPrefs.GetInt(GlobalVariableInfor.UseLotteryCount);
    }

    /// <summary>
    /// 控制转盘可使用的总次数 每天只有
    /// </summary>
    public static readonly int LotteryTotalCount = 10;

    /// <summary>
    /// 是否已经获取新手红包
    /// 初始值为0 即没有领取
    /// 领取一次即加一
    /// </summary>
    public static readonly string GetRewardOfNew = "GetRewardOfNew";

    /// <summary>
    /// 判断是否已经领取过转盘广告
    /// </summary>
    /// <returns></returns>
    public static bool JudgeIsGetRewardOfNew()
    {
        // Any count from 1 upward means the reward was claimed.
        return PlayerPrefs.GetInt(GlobalVariableInfor.GetRewardOfNew) >= 1;
    }

    /// <summary>
    /// 转盘可使用的次数 
    /// </summary>
    public static int ResetLotteryCount = 2;

    /// <summary>
    /// 是否已经获取
    /// </summary>
    public static bool isGetResetCount = false;

    /// <summary>
    /// 每日转盘次数KEY
    /// </summary>
    public static readonly string ResetLotteryCountKey = "ResetLotteryCountKey";

    /// <summary>
    /// 获取当天转盘可使用的次数
    /// </summary>
    /// <returns></returns>
    public static int GetResetLotteryCountOfTodays()
    {
        // The key is made per day by prefixing the cumulative day, so on day 3 it is
        // "3ResetLotteryCountKey". A day with no saved value yields 2.
        return PlayerPrefs.GetInt((GlobalVariableInfor.GetCumulativeDays() + GlobalVariableInfor.ResetLotteryCountKey), 2);
    }

    /// <summary>
    /// 是否使用红包雨攻略拿到了转盘次数
    /// </summary>
    public static bool GetRedPacketByLottery = false;


    /// <summary>
    /// 是否是具备游戏资格的玩家
    /// </summary>
    public static bool isPlayRedPacketRain = false;

    /// <summary>
    /// 获取红包总数
    /// </summary>
    public static int GetRedPacketCount = 0;

    /// <summary>
    /// 玩家提现对象
    /// </summary>
    public static int SelectWithdrawId = 0;

    /// <summary>
    /// 提现目标金额
    /// </summary>
    public static float WithdrawTargetMoney = 0f;


    /// <summary>
    /// 首次游戏时间
    /// </summary>
    public static readonly string FirstGameTime = "FirstGameTime";

    /// <summary>
    /// 获取首次游戏时间
    /// </summary>
    public static string GetFirstGameTime()
    {
        // Uses the same default as GetRecordTime when no first-play time has been saved.
        return PlayerPrefs.GetString(GlobalVariableInfor.FirstGameTime, new DateTime().ToString(CultureInfo.InvariantCulture));
    }


    /// <summary>
    /// 基数PK
    /// </summary>
    public static readonly float Init_PerCent = 0.27f;

    /// <summary>
    /// 各个金额的系数
    /// </summary>
    // 0 50 1 100 2 200 3 300 
    public static readonly float[] GP_UpperLimit = new float[] { 0.52f, 0.7f, 0.82f, 0.9f, 0.94f, 0.96f, 0.98f };


    /// <summary>
    /// 提升概率
    /// </summary>
    public static readonly float GP_Today = 0f;

    /// <summary>
    /// 设置进度判定
    /// </summary>
    public static readonly float[] G_TargetMoney = { 50f, 100f, 200f, 300f };

    /// <summary>
    /// 设置目标进度判定 
    /// index G_TargetMoney 
    /// percent GP_UpperLimit 
    /// </summary>
    public static readonly string G_TartgetMoneyIndex = "G_TartgetMoneyIndex";

    /// <summary>
    /// 各个目标下玩家拥有的金额
    /// </summary>
    public static readonly string P_HaveMoney = "P_HaveMoney";

    /// <summary>
    /// 获取红包目标的索引
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int GetIndexOfRedPacket(string key)
    {
        // Returns 0 when nothing has been saved.
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    /// 获取红包的金额或系数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float GetMoneyOrPercentOfRedPacket(string key)
    {
        return PlayerPrefs.GetFloat(key, 0f);
    }

    /// <summary>
    /// 玩家搜索累计不中 累计的系数
    /// 取值范围 10%-20%
    /// </summary>
    public static readonly float G_Guaranteed = UnityEngine.Random.Range(0.1f, 0.2f);

    /// <summary>
    /// 长短期不中 累计的系数
    /// </summary>
    public static readonly float LP_Percent = UnityEngine.Random.Range(0.1f, 0.2f);

    /// <summary>
    /// 短期不中 累计的系数
    /// </summary>
    public static readonly float SP_Percent = UnityEngine.Random.Range(0.05f, 0.1f);

    /// <summary>
    /// 长期未中奖的次数(天)
    /// </summary>
    public static int LTs_Count = 0;

    /// <summary>
    /// 当前短期未中奖计数器
    /// </summary>
    public static int STs_Count = 0;

    /// <summary>
    /// 长期不中判定KEY(天)
    /// </summary>
    public static readonly string LTs_CountKey = "LTs_CountOfDays";

    /// <summary>
    /// 短期不中判定KEY(天)
    /// </summary>
    public static readonly string STs_CountKey = "STs_CountOfDays";

    /// <summary>
    /// 长期不中的最大次数(天)
    /// </summary>
    public static readonly int LTs_MaxCount = 2;

    /// <summary>
    /// 短期不中的最大次数(天)
    /// </summary>
    public static readonly int STs_MaxCount = 5;

    /// <summary>
    /// 判定今天是否要拿钱
    /// </summary>
    public static int RewardCount_Toady = 0;

    /// <summary>
    /// 是否中奖今日判定KEY
    /// </summary>
    public static string RewardCount_ToadyKey = "RewardCount_ToadyKey";





    #region 签到相关

    /// <summary>
    /// 一个周期最长天数
    /// </summary>
    public static readonly int MaxDaysOfCycle = 7;

    /// <summary>
    /// 累计天数
    /// </summary>
    public static int Days = 1;

    /// <summary>
    /// 累计天数KEY
    /// </summary>
    public static readonly string CumulativeDays = "CumulativeDays";

    /// <summary>
    /// 今天是否登录过
    /// </summary>
    public static readonly string TodayLogin = "TodayLogin";

    /// <summary>
    /// 记录的时间天数
    /// </summary>
    public static readonly string DailyRecordDays = "DailyRecordDays";

    /// <summary>
    /// 是否领取天数的奖励key
    /// </summary>
    public static readonly string RevivesRewardOfDays = "RevivesRewardOfDays";

    /// <summary>
    /// 是否领取复活双倍奖励key
    /// </summary>
    public static readonly string AleadyRevivesAwardOfDays = "AleadyRevivesAwardOfDays";

    /// <summary>
    /// 是否进行每日签到
    /// </summary>
    public static bool isDailySignIn = false;

    /// <summary>
    /// 默认选中的天数
    /// </summary>
    public static int DefaultSelectDays = 1;

    /// <summary>
    /// 获取累计天数
    /// </summary>
    /// <returns></returns>
    public static int GetCumulativeDays()
    {
        // Starts at 1, so day-prefixed keys begin with "1".
        return PlayerPrefs.GetInt(CumulativeDays, 1);
    }

    /// <summary>
    /// 指定天数是否登录过
    /// </summary>
    /// <param name="days"></param>
    /// <returns></returns>
    public static bool GetDaysIsLogin(int days)
    {
        // The day number comes first, so day 4 reads "4TodayLogin". A missing key reads 0, which
        // means not logged in.
        return PlayerPrefs.GetInt(days + TodayLogin) == 1;
    }

    #endregion


    #region 复活相关

    /// <summary>
    /// 复活双倍奖励累计天数
    /// 默认显示的天数
    /// </summary>
    public static int CanReviveAwardCount = 0;

    /// <summary>
    /// 复活派对上限控制
    /// </summary>
    public static bool isEnableReviveButton = true;

    /// <summary>
    /// 今天是否领取奖励
    /// </summary>
    /// <returns></returns>
    public static bool IsGetTodayAward()
    {
        // True means today's reward is still unclaimed. Here the day is a suffix
        // ("RevivesRewardOfDays3"), unlike the prefixed keys elsewhere.
        return PlayerPrefs.GetInt(RevivesRewardOfDays + GetCumulativeDays(), 0) == 0;
    }

    /// <summary>
    /// 是否领取过指定天数的奖励
    /// </summary>
    /// <param name="days"></param>
    /// <returns>true 未领 false 领取</returns>
    public static bool IsGetAwardOfAllDays(int days)
    {
        return PlayerPrefs.GetInt(RevivesRewardOfDays + days, 0) == 0;
    }

    /// <summary>
    /// 是否已经领取了双倍奖励
    /// </summary>
    /// <param name="days"></param>
    /// <returns></returns>
    public static bool IsAlreadyReviveAwardOfDays(int days)
    {
        // A value of 1 marks that day's double reward as claimed.
        return PlayerPrefs.GetInt(AleadyRevivesAwardOfDays + days, 0) == 1;
    }

    #endregion 


    /// <summary>
    /// 获取当前可使用签到次数
    /// </summary>
    /// <returns></returns>
    public static int GetRewardCountOfDays()
    {
        // Uses a per-day key such as "2RewardCount_ToadyKey", so each new cumulative day starts
        // from 0.
        return PlayerPrefs.GetInt(GlobalVariableInfor.GetCumulativeDays() + RewardCount_ToadyKey, 0);
    }

    /// <summary>
    /// Pass the bare key; the current day is prefixed here.
    /// </summary>
    public static int GetLTsOrSTsCount(string key)
    {
        return PlayerPrefs.GetInt(GlobalVariableInfor.GetCumulativeDays() + key, 0);
    }


    /// <summary>
    /// 游戏完成事件是否已经发送
    /// </summary>
    public static readonly string IsSendCompleteEvent = "IsSendCompleteEvent";


    /// <summary>
    /// 判断事件是否已经发送 
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool JudgeTheEventIsSend(int id)
    {
        // Uses the suffix form, so id 5 reads "IsSendCompleteEvent5". Only the value 1 counts as
        // sent.
        return PlayerPrefs.GetInt(IsSendCompleteEvent + id, 0) == 1;
    }


    /// <summary>
    /// 刷新任务的KEY
    /// </summary>
    public static readonly string RefreshTask = "RefreshTask";

    /// <summary>
    /// 判断任务目标是否已经完成
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string JudegIsCompleteTask(string key)
    {
        // Returns text, not a bool. With no saved value the result is the string "false".
        return PlayerPrefs.GetString(key, "false");
    }

    /// <summary>
    /// 判断是否刷新任务
    /// </summary>
    /// <returns></returns>
    public static bool JudgeIsRefreshTask()
    {
        // True until the current day's flag is set to a non-zero value. The next day uses a new
        // key, so it becomes true again.
        return PlayerPrefs.GetInt(GlobalVariableInfor.GetCumulativeDays() + GlobalVariableInfor.RefreshTask) == 0;
    }


    /// <summary>
    /// 完成的次数
    /// </summary>
    public static readonly string CompleteNumberKey = "CompleteNumber";

    /// <summary>
    /// 完成次数累计的词条
    /// </summary>
    public static readonly string CompleteNumberInfor = "CompleteNumberInfor";

    /// <summary>
    /// 获取玩家完成任务的次数
    /// </summary>
    /// <returns></returns>
    public static int GetCompleteNumber()
    {
        return PlayerPrefs.GetInt(CompleteNumberKey, 0);
    }


    /// <summary>
    /// 红包雨的词条
    /// </summary>
    public static readonly string OpenRedPacketRainNumber = "RedPacketRainNumber";

    /// <summary>
    /// 红包雨词条累计次数
    /// </summary>
    public static readonly string OpenRedPacketRainNumberInfor = "RedPacketRainNumberInfor";

    /// <summary>
    /// 红包雨开关
    /// </summary>
    public static bool OpenRedPackerRainFX = true;

    /// <summary>
    /// 红包雨的冷却次数
    /// </summary>
    public static bool IsOnCooldown = false;

    /// <summary>
    /// 获取进入红包雨的次数
    /// </summary>
    /// <returns></returns>
    public static int GetOpenRedPacketRainNumber()
    {
        return PlayerPrefs.GetInt(OpenRedPacketRainNumber, 0);
    }


    /// <summary>
    /// 完成G发次数key
    /// </summary>
    public static readonly string CompleteRedPacketCount = "CompleteRedPacketCount";

    /// <summary>
    /// 对应完成红包的次数
    /// </summary>
    public static readonly string CompleteRedPacketCountInfor = "CompleteRedPacketCountInfor";

    /// <summary>
    /// 获取成功拿到G发的次数
    /// </summary>
    /// <returns></returns>
    public static int GetCompleteRedPacketCount()
    {
        return PlayerPrefs.GetInt(CompleteRedPacketCount, 0);
    }

    /// <summary>
    /// 观看视频的次数key
    /// </summary>
    public static readonly string WatchVideoCount = "WatchVideoCount";


    /// <summary>
    /// 观看视频的次数
    /// </summary>
    public static readonly string WatchVideoCountInfor = "WatchVideoCountInfor";


    /// <summary>
    /// 获取观看视频的次数 
    /// </summary>
    /// <returns></returns>
    public static int GetWatchVideoCount()
    {
        return PlayerPrefs.GetInt(WatchVideoCount, 0);
    }


    /// <summary>
    /// 标记当期任务是否从
    /// </summary>
    public static bool isTaskRevive = false;

    #region 收益

    /// <summary>
    /// 更新收入信息
    /// </summary>
    public static readonly string RefreshIncomeInfor = "RefreshIncomeInfor";


    /// <summary>
    /// 通过广告获取的收益
    /// </summary>
    public static double YesterdayIncomeByAd = 0;

    /// <summary>
    /// 昨日收益信息key
    /// </summary>
    public static readonly string YesterdayIncomeAdKey = "YesterdayIncomeByAd";

    /// <summary>
    /// 通过广告获取的历史收益
    /// </summary>
    public static double HistoryIncomeByAd = 0;

    public static readonly string HistoryIncomeKey = "HistoryIncomeByAd";

    public static readonly string YesterdayIncomeByBonusKey = "YesterdayIncomeByBonus";

    public static double YesterdayIncomeByBonus = 0;

    /// <summary>
    /// 奖励钱数次数
    /// </summary>
    public static int TotalCountByBonus = 0;

    /// <summary>
    /// 钱数初始化
    /// </summary>
    public static int TodayInitByBonus = 0;

    /// <summary>
    /// 钱数等待初始化
    /// </summary>
    public static int TodayInitForWaitByBonus = 0;

    /// <summary>
    /// 奖励钻石的次数key
    /// </summary>
    public static readonly string TotalCountByBonusKey = "TotalCountByBonus";

    /// <summary>
    /// 初始化key
    /// </summary>
    public static readonly string TodayInitByBonusKey = "TodayInitByBonus";

    /// <summary>
    /// 初始化等待key
    /// </summary>
    public static readonly string TodayInitForWaitByBonusKey = "TodayInitForWaitByBonus";

    /// <summary>
    /// Used with the cumulative day as a prefix, as in JudgeIsRefreshBonusInfor.
    /// </summary>
    public static readonly string RefreshBonusInfor = "RefreshBonusInfor";

    /// <summary>
    /// 判断今天是否刷新奖励信息
    /// </summary>
    /// <returns></returns>
    public static bool JudgeIsRefreshBonusInfor()
    {
        // True until today's bonus flag is saved as a non-zero value.
        return PlayerPrefs.GetInt(GlobalVariableInfor.GetCumulativeDays() + RefreshBonusInfor, 0) == 0;
    }

    /// <summary>
    /// 获取收益或奖励
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float GetIncomeOrBonus(string key)
    {
        return PlayerPrefs.GetFloat(key, 0f);
    }

    /// <summary>
    /// 判断是否刷新收入信息
    /// </summary>
    /// <returns></returns>
    public static bool GetIsRefreshIncomeInfor()
    {
        // Keyed by the in-memory Days field, which starts at 1, not by the saved cumulative day
        // count.
        return PlayerPrefs.GetInt(Days + RefreshIncomeInfor, 0) == 0;
    }

    /// <summary>
    /// 获取奖励相关的次数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int GetCountByBonus(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    #endregion


    /// <summary>
    /// 是否中奖标记
    /// </summary>
    public static bool isWin = false;


    public static readonly string PrizeWinnerName = "PrizeWinnerName";


    public static readonly string PrizewinnersSpriteId = "PrizewinnersSpriteIdkey";


    /// <summary>
    /// Name ids are stored under "PrizewinnersSpriteId" and sprite ids under
    /// "PrizewinnersSpriteIdkey". Only the trailing "key" keeps the two sets of entries apart, for
    /// example "PrizewinnersSpriteId2" versus "PrizewinnersSpriteIdkey2".
    /// </summary>
    public static readonly string PrizewinnersNameId = "PrizewinnersSpriteId";


    public static int GetPrizeWinnerSpriteId(int slot)
    {
        // Returns -1 when no sprite id has been saved for this slot.
        return PlayerPrefs.GetInt(PrizewinnersSpriteId + slot, -1);
    }

    public static int GetPrizeWinnerNameId(int slot)
    {
        // Returns -1 when no name id has been saved for this slot.
        return PlayerPrefs.GetInt(PrizewinnersNameId + slot, -1);
    }

    #region 实物碎片

    /// <summary>
    /// 百元充值碎片
    /// </summary>
    public static readonly string OneHundredDebris = "OneHundredDebris";

    /// <summary>
    /// iPhone13 碎片
    /// </summary>
    public static readonly string iPhoneDebris = "iPhoneDebris";

    /// <summary>
    /// 荣耀平板6 碎片
    /// </summary>
    public static readonly string HonourDebris = "HonourDebris";

    /// <summary>
    /// 苹果耳机碎片
    /// </summary>
    public static readonly string AirPodsDebris = "AirPodsDebris";

    /// <summary>
    /// 200元京东卡碎片
    /// </summary>
    public static readonly string TwoHundredDebris = "TwoHundredDebris";

    /// <summary>
    /// 京东卡碎片
    /// </summary>
    public static readonly string JingDongCardDebris = "JingDongCardDebris";


    /// <summary>
    /// 针对每日充值碎片
    /// </summary>
    /// <returns></returns>
    public static int GetOneHundredDebrisNumber()
    {
        // Piece counts start at 0 when nothing has been saved.
        return PlayerPrefs.GetInt(OneHundredDebris, 0);
    }

    /// <summary>
    /// 每日62碎片
    /// </summary>
    /// <returns></returns>
    public static int GetiPhoneDebrisNumber()
    {
        return PlayerPrefs.GetInt(iPhoneDebris, 0);
    }


    /// <summary>
    /// 获取荣耀碎片
    /// </summary>
    /// <returns></returns>
    public static int GetHonourDebrisNumber()
    {
        return PlayerPrefs.GetInt(HonourDebris, 0);
    }


    /// <summary>
    /// 苹果耳机碎片
    /// </summary>
    /// <returns></returns>
    public static int GetAirPodsDebrisNumber()
    {
        return PlayerPrefs.GetInt(AirPodsDebris, 0);
    }


    /// <summary>
    /// 200元京东碎片
    /// </summary>
    /// <returns></returns>
    public static int GetTwoHundredDebrisNumber()
    {
        return PlayerPrefs.GetInt(TwoHundredDebris, 0);
    }


    /// <summary>
    /// 京东卡碎片
    /// </summary>
    /// <returns></returns>
    public static int GetJingDongCardDebrisNumber()
    {
        return PlayerPrefs.GetInt(JingDongCardDebris, 0);
    }



    #endregion



}
