/*
 * Drives the whole game through the test host's scripted commands to check the money and meta
 * layer: splash start-up and day counting, the home screen, cash red packets, the red-packet rain,
 * withdrawal tiers, localised labels, the task table, analytics events and screen fitting. Each
 * test presets PlayerPrefs, launches, then issues Run commands such as click, wait and drag, and
 * reads back on-screen text, active flags and stored prefs. The cash balance is read straight from
 * the P_HaveMoney pref, so each payout is checked by the change it makes there. A fresh launch
 * starts with 50 coins, and a watched coin video adds 25.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MetaTests : GameTest
{
    /// <summary>
    /// The day's payout count is kept under a key with the day number written before the name, as
    /// the other day-keyed prefs here are, and a fresh install is on day 1, so this is the count
    /// for the day these tests play on.
    /// </summary>
    static readonly string RewardCountKey = "1" + GlobalVariableInfor.RewardCount_ToadyKey;
    /// <summary>
    /// The balance ceiling for day 1. The cap test shows it as 26.00: a balance of 25.95 takes a
    /// packet of 0.05 and then equals this value to two decimals.
    /// </summary>
    static readonly float TodaysCap = GlobalVariableInfor.G_TargetMoney[0] * GlobalVariableInfor.GP_UpperLimit[0];

    // ---- 1. Splash

    [Fact]
    public void Splash_ShowsCopyrightInitsAdsSetsUpDayOneAndOpensMainAfterTwoSeconds()
    {
        // Registers the scenes and loads scene 0 by hand so the splash itself runs; the other
        // tests start through the launch helpers.
        Scenes.Register();
        EngineHost.LoadScene(0);
        EngineHost.Frame();
        Assert.Equal(BuildSetting.Instance.showCompanyInfo, Find("Copyright").activeSelf);
        Assert.Contains("[Ads] init", Log.ToString());
        // Spinner angle after the first frame, the start point for the rotation check below.
        float spinner = Find("Loading").transform.eulerAngles.z;

        Run("wait 1.5");
        Assert.Null(Find("GameManager"));
        // After 1.5 s the main scene is not open yet, and the spinner has turned 200 degrees a
        // second: 300 degrees below its start, compared to one decimal.
        Assert.Equal(spinner - 200f * 1.5f, Find("Loading").transform.eulerAngles.z, 1);

        Run("wait 0.6");
        // By 2.1 s the main scene is up and the mask gone, so it opens between 1.5 and 2.1 s; a
        // first start records day 1 and today as the first game date.
        Assert.NotNull(Find("GameManager"));
        Assert.Null(Find("Mask"));
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalVariableInfor.CumulativeDays));
        Assert.Equal(DateTime.Today, Convert.ToDateTime(PlayerPrefs.GetString(GlobalVariableInfor.FirstGameTime)));
    }

    [Fact]
    public void Splash_ReturningPlayer_CountsClaimedReviveDaysMovesTheStartPastABreakAndResetsTheNewDaysTasks()
    {
        // First game five days ago, four completed games, and the revive reward both earned and
        // collected on days 1 and 2.
        PlayerPrefs.SetString(GlobalVariableInfor.FirstGameTime, DateTime.Today.AddDays(-5).ToString());
        PlayerPrefs.SetInt(GlobalVariableInfor.CompleteNumberKey, 4);
        for (int day = 1; day <= 2; day++)
        {
            PlayerPrefs.SetInt(GlobalVariableInfor.RevivesRewardOfDays + day, 1);
            PlayerPrefs.SetInt(GlobalVariableInfor.AleadyRevivesAwardOfDays + day, 1);
        }

        LaunchPastTutorial();

        // The two claimed days make today day 3, and the first game date moves to two days ago so
        // today counts as that third day; the completed-game count restarts at 0 and day 3's task
        // refresh flag is set.
        Assert.Equal(3, PlayerPrefs.GetInt(GlobalVariableInfor.CumulativeDays));
        Assert.Equal(DateTime.Today.AddDays(-2), Convert.ToDateTime(PlayerPrefs.GetString(GlobalVariableInfor.FirstGameTime)));
        Assert.Equal(0, GlobalVariableInfor.GetCompleteNumber());
        Assert.Equal(1, PlayerPrefs.GetInt("3" + GlobalVariableInfor.RefreshTask));
    }

    // ---- 2. Home screen

    [Fact]
    public void Home_ShowsBestScoreCoinsAndDailyBonus_VideoAddsCoins_MoreGames_PlayStartsTheGame()
    {
        // A saved best score of 321 shows in the home label.
        PlayerPrefs.SetInt(ScoreManager.PrefsBestScore, 321);
        Launch();
        Assert.Equal("最高分: 321", TextOf("BestScoreText"));
        Assert.Equal("50", TextOf("HomeCoinText"));
        Assert.True(Find("DailyBonus").activeSelf);

        // A watched coin video adds 25 to the starting 50, and the home counter shows 75 at once.
        Run("click CoinRVButton");
        Assert.Equal(75, Coins);
        Assert.Equal("75", TextOf("HomeCoinText"));

        Run("click MoreGameButton");
        Assert.Contains("[Platform] more games", Log.ToString());

        // Play swaps the home panel for the HUD and puts the game into play.
        Run("click PlayButton");
        Assert.True(Find("HUD").activeSelf);
        Assert.False(Find("Home").activeSelf);
        Assert.True(GameManager.Instance.IsPlay());
    }

    [Fact]
    public void Home_DailyBonusOpensOnTheFirstStartOfADayOnly()
    {
        PlayerPrefs.SetInt(TipController.KeyTipStatus, 3);
        // Yesterday's UTC date written as M/dd/yyyy with the invariant culture, so the first
        // launch finds no bonus taken today and opens the panel.
        PlayerPrefs.SetString("lastDailyBonusDate", DateTime.UtcNow.AddDays(-1).ToString("M/dd/yyyy", CultureInfo.InvariantCulture));
        Launch();
        Assert.True(Find("DailyBonus").activeSelf);

        // A second launch the same day keeps the panel shut.
        Launch();
        Assert.False(Find("DailyBonus").activeSelf);
    }

    [Fact]
    public void Home_SkippedCoinVideoPaysNothingAndFreesTheButton()
    {
        LaunchPastTutorial();
        // The next video reports as skipped: the coins stay at 50 and the button can be pressed
        // again.
        ADInterface.VideoWatched = false;
        Run("click CoinRVButton");
        Assert.Equal(50, Coins);
        Assert.True(Find("CoinRVButton").GetComponent<Button>().interactable);
    }

    // ---- 20. Red packets

    [Fact]
    public void NewPlayerPacket_OpensOnFirstMain_Pays27PercentOfTheTarget_AndNeverAgain()
    {
        Launch();
        Run("click PlayButton");
        // The new-player packet opens on the first entry to the main game.
        Assert.True(Find("RedPacketForNew").activeInHierarchy);

        Run("click OpenNewButton");
        // 13.50 is 27 percent of 50, shown with two decimals and the currency sign, and the
        // balance grows by the same amount.
        Assert.Equal("13.50元", TextOf("GetCashText"));
        Assert.Equal(13.5f, Balance, 2);

        Run("click CloseOpenButton");
        Assert.Null(Find("RedPacketCanvas(Clone)"));

        // A later launch opens no packet and the balance stays at 13.50.
        Launch();
        Run("click PlayButton");
        Assert.Null(Find("RedPacketCanvas(Clone)"));
        Assert.Equal(13.5f, Balance, 2);
    }

    [Fact]
    public void CashPacket_PastEachHundredPointsAndAtGameOver_CountsPayoutsOfTheDayAndKeepsTheBalance()
    {
        // A stored game one slot from full whose last score was 150: launch opens a cash packet
        // for the 100 already passed and raises Times to 1, and with no balance yet the tip asks
        // for 50.00 more.
        StoreBoardWithOneLastSlot();
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, 150);
        LaunchPastTutorial();
        Assert.True(Find("RedPacketForCash").activeInHierarchy);
        Assert.Equal("-> 再赚取50.00元可提现 <-", TextOf("TipsForCashText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Times"));

        Run("click OpenCashButton");
        float first = Balance;
        // The first packet of the day pays 2.60 to 5.20, and the text shows that payout to two
        // decimals.
        Assert.InRange(first, 2.6f, 5.2f);
        Assert.Equal(first.ToString("f2") + "元", TextOf("GetCashText"));
        Assert.Equal(1, PlayerPrefs.GetInt(RewardCountKey));
        Run("click CloseOpenButton");

        // Filling the last slot ends the game and game over brings a second packet; the day's
        // count reaches 2 and the text shows only this packet's share of the new balance.
        FillTheLastSlot();
        Assert.True(Find("GameOver").activeSelf);
        Assert.True(Find("RedPacketForCash").activeInHierarchy);
        Run("click OpenCashButton");
        Assert.Equal(2, PlayerPrefs.GetInt(RewardCountKey));
        Assert.True(Balance > first);
        Assert.Equal((Balance - first).ToString("f2") + "元", TextOf("GetCashText"));

        // The balance label shows the running total with a space before the currency sign.
        Assert.Contains(Balance.ToString("f2") + " 元", TextOf("BalanceText"));

        // Closing the game-over packet leads back to home within 0.1 s.
        Run("click CloseOpenButton");
        Run("wait 0.1");
        Assert.True(Find("Home").activeSelf);
    }

    [Fact]
    public void CashPacket_StoredGameCountsItsPaidPackets_NextHundredPaysOnce()
    {
        // Score 195 with one packet already paid for this game, so launch opens none.
        StoreBoard("3,3,3");
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, 195);
        PlayerPrefs.SetInt("Times", 1);
        LaunchPastTutorial();
        Assert.Null(Find("RedPacketCanvas(Clone)"));

        Run("click WelcomeResumeButton");
        // Placing the 3,3,3 group lifts the score from 195 to 204, past 200: exactly one packet
        // canvas exists and Times becomes 2.
        Run("drag 1.925 -1.59 1.925 2");
        Run("wait 3");
        Assert.Equal(204, GameManager.Instance.ScoreMngr.Score);
        Assert.Single(EngineHost.SceneObjects(), o => o && o.name == "RedPacketCanvas(Clone)");
        Assert.Equal(2, PlayerPrefs.GetInt("Times"));
    }

    [Fact]
    public void CashPacket_NewGameCountsItsPacketsFromNone()
    {
        // A count left over from an earlier game is cleared when launch starts a new game.
        PlayerPrefs.SetInt("Times", 3);
        LaunchPastTutorial();
        Assert.Equal(0, PlayerPrefs.GetInt("Times"));
    }

    [Fact]
    public void CashPacket_NeverLiftsTheBalanceAboveTodaysCap_AndNoneOnceReached()
    {
        // 25.95 is 0.05 under the cap, so the first packet is cut to 0.05 and the balance lands
        // exactly on the cap.
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, 25.95f);
        StoreBoardWithOneLastSlot();
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, 150);
        LaunchPastTutorial();
        Run("click OpenCashButton");
        Assert.Equal("0.05元", TextOf("GetCashText"));
        Assert.Equal(TodaysCap, Balance, 2);
        Run("click CloseOpenButton");

        // At the cap, game over opens no packet, goes straight home and leaves the Lose pref at 0.
        FillTheLastSlot();
        Assert.Null(Find("RedPacketCanvas(Clone)"));
        Assert.Equal(TodaysCap, Balance, 2);
        Assert.True(Find("Home").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Lose"));
    }

    [Fact]
    public void CashPacket_AtTodaysCapThePacketPastAHundredVanishesAndPlayGoesOn()
    {
        // With the balance already at the cap, crossing 200 still counts in Times, but no packet
        // opens and play goes on at 204.
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, TodaysCap);
        StoreBoard("3,3,3");
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, 195);
        PlayerPrefs.SetInt("Times", 1);
        LaunchPastTutorial();

        Run("click WelcomeResumeButton");
        Run("drag 1.925 -1.59 1.925 2");
        Run("wait 3");
        Assert.Equal(2, PlayerPrefs.GetInt("Times"));
        Assert.Null(Find("RedPacketCanvas(Clone)"));
        Assert.True(GameManager.Instance.IsPlay());
        Assert.Equal(204, GameManager.Instance.ScoreMngr.Score);
    }

    [Fact]
    public void CashPacket_AfterSixPayoutsToday_PaysOnlyTenToTwentyCents()
    {
        // Six payouts already made today: the seventh pays only 0.10 to 0.20 and the count becomes
        // 7.
        PlayerPrefs.SetInt(RewardCountKey, 6);
        StoreBoardWithOneLastSlot();
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, 150);
        LaunchPastTutorial();
        Run("click OpenCashButton");
        Assert.InRange(Balance, 0.1f, 0.2f);
        Assert.Equal(7, PlayerPrefs.GetInt(RewardCountKey));
    }

    // ---- 21. Red-packet rain

    [Fact]
    public void Rain_AfterVideo_CountsDown_PaysACentPerCatch_ThenCoolsDown()
    {
        PlayerPrefs.SetInt("1" + GlobalVariableInfor.RefreshTask, 1);
        LaunchPastTutorial();
        Run("click PlayButton");
        // A watched video opens the rain panel behind a 3 s countdown: it reads 3 at once, 2 after
        // 1 s, and is gone by 3.6 s.
        Run("click RedGiftRainButton");
        Assert.True(Find("RedPacketRainPanel").activeSelf);
        Assert.Equal("3", TextOf("CountDownText"));
        Run("wait 1");
        Assert.Equal("2", TextOf("CountDownText"));
        Run("wait 2.6");
        Assert.False(Find("CountDownText").activeSelf);

        Run("wait 1");
        // Each caught packet answers the click command with an empty string, the host's reply for
        // a click that went through; three catches show in the counter.
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("", Run("click RedPacket"));
        }
        Assert.Equal("已经接到3个红包", TextOf("GetCountText"));

        // At 13.1 s after the click the rain still runs with under a second left; by 13.6 s it has
        // closed and the opened packet pays 0.01 per catch, 0.03 for three.
        Run("wait 8.5");
        Assert.True(Find("RedPacketRainPanel").activeSelf);
        Assert.StartsWith("剩余时间：0.", TextOf("RemainingTimeText"));
        Run("wait 0.5");
        Assert.False(Find("RedPacketRainPanel").activeSelf);
        Assert.True(Find("OpenedRedPacket").activeInHierarchy);
        Assert.Equal("0.03元", TextOf("GetCashText"));
        Assert.Equal(0.03f, Balance, 3);

        // A minute of cooling follows, shown as 01:00 or a second or so less, and the button
        // refuses clicks meanwhile.
        Assert.Matches("^(01:00|00:5[0-9])$", TextOf("CoolingTimeText"));
        Assert.False(Find("RedGiftRainButton").GetComponent<Button>().interactable);
        Assert.Equal("RedGiftRainButton is not interactable", Run("click RedGiftRainButton"));
    }

    [Fact]
    public void Rain_SecondRoundOfTheDayPaysTheTwentyToThirtyCentTaskPacketInstead()
    {
        // A count of 3 set before launch does not carry into play: after each round the count
        // equals the round number.
        PlayerPrefs.SetInt(GlobalVariableInfor.OpenRedPacketRainNumber, 3);
        LaunchPastTutorial();
        Run("click PlayButton");
        for (int round = 1; round <= 2; round++)
        {
            // The cooling start is set 61 s back before each round so the button is ready at once.
            PlayerPrefs.SetString(GlobalVariableInfor.CoolingTime, DateTime.Now.AddSeconds(-61).ToString());
            Run("wait 0.1");
            Run("click RedGiftRainButton");
            // Waits out the countdown, catches one packet and lets the round run out.
            Run("wait 4.6");
            Run("click RedPacket");
            Run("wait 9.5");
            Assert.Equal(round, PlayerPrefs.GetInt(GlobalVariableInfor.OpenRedPacketRainNumber));
            Run("click CloseOpenButton");
            if (round == 1)
            {
                Assert.Equal(0.01f, Balance, 3);
            }
        }
        // Round 1 pays its single cent; round 2 pays a task packet of 0.20 to 0.30 instead, so the
        // total lands between 0.21 and 0.31.
        Assert.InRange(Balance, 0.21f, 0.31f);
    }

    [Fact]
    public void Rain_ButtonIsReadyOnlyAfterItsMinuteOfCooling()
    {
        // Cooling began 30 s ago: the button is off with 00:29 or 00:30 left, depending on where
        // the second boundary falls.
        PlayerPrefs.SetString(GlobalVariableInfor.CoolingTime, DateTime.Now.AddSeconds(-30).ToString());
        LaunchPastTutorial();
        Run("click PlayButton");
        Assert.False(Find("RedGiftRainButton").GetComponent<Button>().interactable);
        Assert.Contains(TextOf("CoolingTimeText"), new[] { "00:29", "00:30" });

        // 61 s back the minute is over, the button is on and the timer text is empty.
        PlayerPrefs.SetString(GlobalVariableInfor.CoolingTime, DateTime.Now.AddSeconds(-61).ToString());
        LaunchPastTutorial();
        Run("click PlayButton");
        Assert.True(Find("RedGiftRainButton").GetComponent<Button>().interactable);
        Assert.Equal("", TextOf("CoolingTimeText"));
    }

    [Fact]
    public void Rain_SkippedVideoOpensNothingAndReportsNoFinish()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        // Only events sent after this point are compared.
        int sent = CollectInfoEvent.Sent.Count;
        ADInterface.VideoWatched = false;
        Run("click RedGiftRainButton");
        Assert.False(Find("RedPacketRainPanel").activeSelf);
        Assert.True(Find("RedGiftRainButton").GetComponent<Button>().interactable);
        // A skipped video sends the click event alone, with no finish event, and leaves the button
        // usable.
        Assert.Equal(new[] { "PacketRain_Click 红包雨参与-0" }, CollectInfoEvent.Sent.Skip(sent));
    }

    // ---- 22. Withdraw

    [Fact]
    public void Withdraw_ShowsBalanceAndFourTiers_RefusesATierAboveTheBalance()
    {
        // 13.50 is below the smallest tier of 50, so withdrawing with the default selection shows
        // the short-balance tip, which hides again within 1.1 s.
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, 13.5f);
        LaunchPastTutorial();
        Run("click PlayButton");
        Assert.Equal("13.50元", TextOf("MoneyText"));

        Run("click WithdrawButton");
        Assert.True(Find("WithdrawPanel").activeSelf);
        Assert.Equal("13.50 元", TextOf("WithdrawBalanceText"));
        Assert.Equal(new[] { "50元", "100元", "200元", "300元" }, Enumerable.Range(0, 4).Select(i => TextOf("CashText" + i)));

        Run("click DoWithdrawButton");
        Assert.True(Find("WithdrawTips").activeSelf);
        Assert.Equal("余额不足", TextOf("WithdrawTipsText"));
        Run("wait 1.1");
        Assert.False(Find("WithdrawTips").activeSelf);
    }

    [Fact]
    public void Withdraw_SelectedTierDecidesTheShortfall_BackClosesThePage()
    {
        // With 120, tier 1 at 100 is covered and shows no tip, while tier 2 at 200 is short and
        // shows it.
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, 120f);
        LaunchPastTutorial();
        Run("click PlayButton");
        Run("click WithdrawButton");

        Run("click WithdrawItem1");
        Assert.True(Find("Select1").activeSelf);
        Run("click DoWithdrawButton");
        Assert.False(Find("WithdrawTips").activeSelf);

        Run("click WithdrawItem2");
        Run("click DoWithdrawButton");
        Assert.True(Find("WithdrawTips").activeSelf);

        Run("click WithdrawBackButton");
        Assert.False(Find("WithdrawPanel").activeSelf);

        // Reopening the page resets the selection to tier 0.
        Run("click WithdrawButton");
        Run("wait 0.1");
        Assert.True(Find("Select0").activeSelf);
        Assert.False(Find("Select2").activeSelf);
    }

    // ---- 23. Localised texts and the task table

    [Fact]
    public void Localize_LabelsShowTheChineseTextOfTheirKey()
    {
        // Labels show the Chinese text of their key at launch.
        Launch();
        Assert.Equal("开始游戏", TextOf("PlayText"));
        Assert.Equal("设置", TextOf("SettingsText"));
        Assert.Equal("每日奖励", TextOf("DailyBonusTitle"));
    }

    [Fact]
    public void RedPacketTaskTable_GivesContentAndTargetForEachTaskKey()
    {
        // The task table gives each task key a description and a target: 3 games, 2 rain rounds, 5
        // packets and 3 videos.
        var table = RedPacketSystemData.Instance;
        Assert.Equal("完成游戏局数", table.GetContentText(GlobalVariableInfor.CompleteNumberInfor));
        Assert.Equal(3, table.GetTargetText(GlobalVariableInfor.CompleteNumberInfor));
        Assert.Equal("参与红包雨次数", table.GetContentText(GlobalVariableInfor.OpenRedPacketRainNumberInfor));
        Assert.Equal(2, table.GetTargetText(GlobalVariableInfor.OpenRedPacketRainNumberInfor));
        Assert.Equal("领取红包次数", table.GetContentText(GlobalVariableInfor.CompleteRedPacketCountInfor));
        Assert.Equal(5, table.GetTargetText(GlobalVariableInfor.CompleteRedPacketCountInfor));
        Assert.Equal("观看视频次数", table.GetContentText(GlobalVariableInfor.WatchVideoCountInfor));
        Assert.Equal(3, table.GetTargetText(GlobalVariableInfor.WatchVideoCountInfor));
    }

    // ---- 24. Analytics

    [Fact]
    public void Analytics_RainButtonEventsReachAndroidAndTheCollector()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        // Marks where the Android call log and the collector's list stand before the click.
        int calls = AndroidJavaObject.CallLog.Count;
        int sent = CollectInfoEvent.Sent.Count;
        Run("click RedGiftRainButton");
        // 14 s covers the 3 s countdown and the rain, which ends before 13.6 s.
        Run("wait 14");

        // Both events reach Android's gameEvent call and the collector, and the collector receives
        // them click first, then finish.
        var android = AndroidJavaObject.CallLog.Skip(calls).ToList();
        Assert.Contains(android, call => call.EndsWith("gameEvent(PacketRain_Click, 红包雨参与-0)"));
        Assert.Contains(android, call => call.EndsWith("gameEvent(PacketRain_Finish, 红包雨完成-0)"));
        Assert.Equal(new[] { "PacketRain_Click 红包雨参与-0", "PacketRain_Finish 红包雨完成-0" }, CollectInfoEvent.Sent.Skip(sent));
    }

    // ---- 25. Screen fit

    [Fact]
    public void ScreenFit_NormalLongAndIPhoneXScreens()
    {
        // Each string lists camera size and y, canvas match, header and footer y, home padding top
        // and bottom, rotator y and game-over button y. 1080x1920 matches height; 1080x2160 and
        // 1125x2436 match width with a larger camera, and only 1125x2436 pads the home top and
        // lifts the bottom buttons from 300 to 380.
        Assert.Equal("5.5 1.9 1 880 414 0 136 -1.59 300", Fit(1080, 1920));
        Assert.Equal("6 1.8 0 940 -700 0 136 -2 300", Fit(1080, 2160));
        Assert.Equal("6 1.8 0 940 510 64 200 -1.7 380", Fit(1125, 2436));
    }

    [Fact]
    public void ScreenFit_RemoveAds_UnpaidChangesNothing_PaidDropsTheBannerRoomFromTheNextLaunch()
    {
        EngineHost.SetScreen(1080, 1920);
        LaunchPastTutorial();
        // An unpaid purchase is refused and logged, and ads stay on.
        Run("click NoAdsButton");
        Assert.Contains("[Billing] " + PublishingService.RemoveAdsItemId + ": refused, unpaid", Log.ToString());
        Assert.True(PublishingService.Instance.AreAdsEnabled());

        // The paid purchase is tried at game over, so a board one slot from full is stored and
        // filled first.
        StoreBoardWithOneLastSlot();
        Relaunch();
        FillTheLastSlot();
        // Purchases succeed from here on, and ads turn off.
        TabTale.PublisherSdk.PaysPurchases = true;
        Run("click NoAdsButton");
        Assert.False(PublishingService.Instance.AreAdsEnabled());

        // After the next launch the footer sits at 320 instead of the 414 it has on this screen
        // with ads on.
        Relaunch();
        Run("click PlayButton");
        Assert.Equal(320f, Rect("Footer").y);
    }

    // Camera size and y, canvas match, HUD header and footer y, home padding top and bottom,
    // rotator y, game-over bottom buttons y.
    string Fit(int width, int height)
    {
        // Sets the screen, launches with a board one slot from full and reads the HUD, home and
        // rotator layout, then fills the slot and appends the game-over button y, read only once
        // that panel is open.
        EngineHost.SetScreen(width, height);
        StoreBoardWithOneLastSlot();
        LaunchPastTutorial();
        // Ads must still be on here, since the paid state moves the footer.
        Assert.True(PublishingService.Instance.AreAdsEnabled());
        var padding = Find("Home").GetComponent<VerticalLayoutGroup>().padding;
        // Convert.ToSingle puts int paddings and float positions on one footing, and the invariant
        // culture keeps the decimal point a dot.
        string fit = string.Join(" ", new object[]
        {
            Camera.main.orthographicSize, Camera.main.transform.position.y,
            Find<CanvasScaler>().matchWidthOrHeight,
            Rect("Header").y, Rect("Footer").y, padding.top, padding.bottom,
            Grid.rotator.transform.position.y,
        }.Select(v => Convert.ToSingle(v).ToString(CultureInfo.InvariantCulture)));
        FillTheLastSlot();
        Assert.True(Find("GameOver").activeSelf);
        return fit + " " + Rect("ButtonBottom").y.ToString(CultureInfo.InvariantCulture);
    }

    // ---- helpers

    static float Balance
    {
        // Reads the stored money pref, so the value is what has been saved, not what a label
        // shows.
        get { return PlayerPrefs.GetFloat(GlobalVariableInfor.P_HaveMoney); }
    }

    static Vector2 Rect(string name)
    {
        // Anchored position of the named UI element, used for the layout y checks.
        return Find(name).GetComponent<RectTransform>().anchoredPosition;
    }

}
