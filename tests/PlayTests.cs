/*
 * Plays through the in-game features with the host's scripted commands: the hammer, trash and undo
 * power-ups, the surprise box, the daily bonus, the starter pack, the shop, pause and welcome-back
 * flows, settings, skins and the game-over buttons. Most tests store a board with StoreBoard,
 * launch, resume it through the welcome button and then act with clicks, taps and drags, reading
 * cells, coins, button states and texts back. ADInterface.VideoWatched and the offline command
 * switch ads and network, so the same button is tried with a skipped video, a watched one and no
 * connection. The helpers at the end turn grid cells into tap positions and snapshot the board and
 * the next group for comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// The warning text the offline checks expect for any action that needs a connection.
    /// </summary>
    const string NoInternet = "No Internet\nConnection";

    // ---- 8. Hammer

    [Fact]
    public void HammerSmashesTheTappedTileForItsPriceAndThePriceDoubles()
    {
        // A 1,2,1 next group and three tiles given as column, row, number: 1 at (0,15), 2 at
        // (0,13) and 3 at (2,15).
        StoreBoard("1,2,1", 0, 15, 1, 0, 13, 2, 2, 15, 3);
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");

        Run("click HammerButton");
        Tap(0, 15);
        Run("wait 1.5");

        // Smashing (0,15) removes its 1 and the 2 from above ends in that cell, leaving (0,13)
        // empty; the 3 in column 2 stays put.
        Assert.Equal(2, Cell(0, 15));
        Assert.Equal(0, Cell(0, 13));
        Assert.Equal(3, Cell(2, 15));
        // The price of 20 comes off 50 coins, leaving 30, and the next smash costs 40.
        Assert.Equal(30, Coins);
        Assert.Equal("30", TextOf("HudCoinText"));
        Assert.Equal("40", TextOf("HammerPriceText"));
    }

    [Fact]
    public void HammerTapOffTheTilesCancelsWithoutCharge()
    {
        StoreBoard("1,2,1", 0, 15, 1, 0, 13, 2);
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");

        Run("click HammerButton");
        // A tap on an empty cell ends hammer mode, so the later tap on a tile does nothing, and
        // neither coins nor price change.
        Tap(4, 6);
        Run("wait 0.5");
        Tap(0, 13);
        Run("wait 1.5");

        Assert.Equal(2, Cell(0, 13));
        Assert.Equal(50, Coins);
        Assert.Equal("20", TextOf("HammerPriceText"));
    }

    [Fact]
    public void HammerIsOffOnAnEmptyBoard()
    {
        LaunchPastTutorial();
        Run("click PlayButton");

        // Run returns the host's refusal text when the button is not interactable.
        Assert.Equal("HammerButton is not interactable", Run("click HammerButton"));
    }

    [Fact]
    public void HammerShortOfCoinsGivesOneHammerPerRunForAWatchedVideo()
    {
        StoreBoard("1,2,1", 0, 15, 1, 0, 13, 2);
        // 5 coins cannot cover the 20 price.
        PlayerPrefs.SetInt(CoinManager.CoinKey, 5);
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");

        // The video path runs only when its price label is shown; the shop check after it holds
        // either way.
        if (Shown("HammerVideoPrice"))
        {
            // A skipped video gives no hammer, so the tap leaves the tile in place.
            ADInterface.VideoWatched = false;
            Run("click HammerButton");
            Tap(0, 13);
            Run("wait 1.5");
            Assert.False(Shown("HammerCount"));
            Assert.Equal(2, Cell(0, 13));

            // A watched video grants one hammer shown by its counter; the next click uses it,
            // smashes (0,13) without spending coins and still doubles the price to 40.
            ADInterface.VideoWatched = true;
            Run("click HammerButton");
            Assert.True(Shown("HammerCount"));
            Run("click HammerButton");
            Tap(0, 13);
            Run("wait 1.5");
            Assert.Equal(0, Cell(0, 13));
            Assert.Equal(5, Coins);
            Assert.Equal("40", TextOf("HammerPriceText"));
        }

        // With the video used or not on offer, the click opens the shop and takes no coins.
        Run("click HammerButton");
        Assert.True(Shown("Shop"));
        Assert.Equal(5, Coins);
    }

    // ---- 9. Trash

    [Fact]
    public void TrashThrowsTheNextGroupAwayForItsPriceAndARefillFitsTheBoard()
    {
        StoreBoard("1,2,1", 0, 15, 3);
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");
        // The group waiting in the rotator before it is thrown.
        GameObject thrown = Grid.nextHexGroup;

        Run("click TrashButton");
        Run("wait 1");

        GameObject refill = Grid.nextHexGroup;
        // == null uses Unity's check for a destroyed object, which Assert.Null would not see
        // because the reference itself is not cleared.
        Assert.True(thrown == null);
        Assert.True(refill != null);
        // The refill is all 3s, the only number on the board, sits at the rotator, and costs 20 of
        // 50 coins; the price doubles to 40.
        Assert.All(GroupNumbers(), number => Assert.Equal(3, number));
        Assert.Equal(Scenes.RotatorPosition, refill.transform.position);
        Assert.Equal(3, Cell(0, 15));
        Assert.Equal(30, Coins);
        Assert.Equal("40", TextOf("TrashPriceText"));
    }

    [Fact]
    public void TrashShortOfCoinsPaysOncePerRunForAWatchedVideo()
    {
        StoreBoard("1,2,1", 0, 15, 3);
        PlayerPrefs.SetInt(CoinManager.CoinKey, 5);
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");
        GameObject group = Grid.nextHexGroup;

        if (Shown("TrashVideoPrice"))
        {
            // A skipped video keeps the same group; a watched one throws it for free and doubles
            // the price; after that the short purse opens the shop and the group stays.
            ADInterface.VideoWatched = false;
            Run("click TrashButton");
            Run("wait 1");
            Assert.Same(group, Grid.nextHexGroup);

            ADInterface.VideoWatched = true;
            Run("click TrashButton");
            Run("wait 1");
            Assert.True(group == null);
            Assert.True(Grid.nextHexGroup != null);
            Assert.Equal(5, Coins);
            Assert.Equal("40", TextOf("TrashPriceText"));
            group = Grid.nextHexGroup;
        }

        Run("click TrashButton");
        Run("wait 1");
        Assert.True(Shown("Shop"));
        Assert.Same(group, Grid.nextHexGroup);
        Assert.Equal(5, Coins);
    }

    // ---- 10. Undo

    [Fact]
    public void UndoBringsBackTheBoardAndTheNextGroupOfTheLastTurn()
    {
        // One undo in stock.
        PlayerPrefs.SetInt(UndoController.PrefsUndoQty, 1);
        LaunchPastTutorial();
        Run("click PlayButton");
        PlaceGroup();
        // Board after the first turn and the group then waiting, which the second turn places.
        int[,] board = Board();
        List<int> placed = GroupNumbers();
        PlaceGroup();
        Assert.NotEqual(board, Board());

        Run("click UndoButton");
        Run("wait 1");

        // Undo restores both, uses the single undo and turns its button off.
        Assert.Equal(board, Board());
        Assert.Equal(placed, GroupNumbers());
        Assert.Equal(0, UndoController.UndoQty());
        Assert.False(Interactable("UndoButton"));
    }

    [Fact]
    public void UndoAfterTheSceneReloadsBringsBackTheLastTurnOfTheStoredGame()
    {
        // A snapshot from an earlier run is read once at launch.
        PlayerPrefs.SetString(UndoController.PrefsSavedHexGrid, string.Join(";", Enumerable.Repeat(string.Join(",", new int[16]), 7)));
        // The stored snapshot is seven ';'-separated lists of sixteen zeros and a HexGroup3
        // holding 1,2,1; undo must restore this run's first turn, not that empty snapshot.
        PlayerPrefs.SetString(UndoController.PrefsSavedHexGroup, "HexGroup3(Clone);1,2,1");
        PlayerPrefs.SetInt(UndoController.PrefsUndoQty, 1);
        LaunchPastTutorial();
        Run("click PlayButton");
        PlaceGroup();
        int[,] board = Board();
        PlaceGroup();
        // The pause command stores the game; after Restart and 3 s the stored game waits behind
        // welcome back.
        Run("pause");
        Run("resume");
        GameManager.Instance.Restart();
        Run("wait 3");
        Run("click WelcomeResumeButton");

        Run("click UndoButton");
        Run("wait 1");

        // Undo restores the board after the first turn, and power-ups are usable again.
        Assert.Equal(board, Board());
        Assert.True(GameManager.Instance.IsPowerUpAble);
    }

    [Fact]
    public void UndoWithoutStockTakesAWatchedVideoOncePerTurn()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        PlaceGroup();
        int[,] board = Board();
        PlaceGroup();
        int[,] later = Board();
        Assert.NotEqual(board, later);

        // Without stock, a skipped video leaves the board as it is and keeps the button on.
        ADInterface.VideoWatched = false;
        Run("click UndoButton");
        Run("wait 1");
        Assert.Equal(later, Board());
        Assert.True(Interactable("UndoButton"));

        // A watched video undoes the turn but adds no stock; after pause and resume the button
        // stays off for the rest of this turn.
        ADInterface.VideoWatched = true;
        Run("click UndoButton");
        Run("wait 1");
        Assert.Equal(board, Board());
        Assert.Equal(0, UndoController.UndoQty());
        Run("pause");
        Run("resume");
        Assert.False(Interactable("UndoButton"));

        // A new turn makes the video undo available again.
        PlaceGroup();
        Assert.True(Interactable("UndoButton"));
    }

    [Fact]
    public void UndoWithoutStockIsOffOffline()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        // Offline, the stock-less undo button is off while its video badge stays visible.
        Run("offline");
        PlaceGroup();

        Assert.False(Interactable("UndoButton"));
        Assert.True(Shown("UndoVideo"));
    }

    // ---- 11. Surprise box

    [Fact]
    public void SurpriseBoxFullAt500PointsOpensPausedAndItsVideoPaysACoinCard()
    {
        // A stored game at 500 points fills the box, with its mask at y 0.
        ReturnWithScore(500);
        Assert.Equal(0f, BoxMaskY());

        Run("click SurpriseBoxButton");
        Assert.True(Shown("SurpriseBoxPanel"));
        Assert.True(GameManager.Instance.IsPause());

        // Seed 1 makes the box draw a coin card of 20 to 100, paid into the coins at once.
        Run("seed 1");
        Run("click VideoButton");
        Assert.True(Shown("CardCoin"));
        int prize = int.Parse(TextOf("CardCoinText"));
        Assert.InRange(prize, 20, 100);
        Assert.Equal(50 + prize, Coins);

        // Collecting closes the panel, resumes play and drops the mask to y -140.
        Run("click GetButton");
        Run("wait 1");
        Assert.False(Shown("SurpriseBoxPanel"));
        Assert.True(GameManager.Instance.IsPlay());
        Assert.Equal((50 + prize).ToString(), TextOf("HudCoinText"));
        Assert.Equal(-140f, BoxMaskY());
    }

    [Fact]
    public void SurpriseBoxClosedWithoutAVideoKeepsItsFill()
    {
        ReturnWithScore(500);
        Run("click SurpriseBoxButton");

        // A skipped video shows the prize card without paying; closing it keeps the box full and
        // adds no coins or undos.
        ADInterface.VideoWatched = false;
        Run("click VideoButton");
        Assert.True(Shown("WinAPrize"));
        Run("click SurpriseCloseButton");

        Assert.False(Shown("SurpriseBoxPanel"));
        Assert.True(GameManager.Instance.IsPlay());
        Assert.Equal(0f, BoxMaskY());
        Assert.Equal(50, Coins);
        Assert.Equal(0, UndoController.UndoQty());

        Run("click SurpriseBoxButton");
        Assert.True(Shown("SurpriseBoxPanel"));
        ADInterface.VideoWatched = true;
        // Seed 3 draws an undo card of 1 to 5, added to the undo stock.
        Run("seed 3");
        Run("click VideoButton");
        Assert.True(Shown("CardUndo"));
        int undos = int.Parse(TextOf("CardUndoText"));
        Assert.InRange(undos, 1, 5);
        Assert.Equal(undos, UndoController.UndoQty());
    }

    [Fact]
    public void SurpriseBoxStaysShutBelow500Points()
    {
        // At 490 the mask stays below 0 and the button opens nothing.
        ReturnWithScore(490);

        Run("click SurpriseBoxButton");

        Assert.False(Shown("SurpriseBoxPanel"));
        Assert.True(BoxMaskY() < 0f);
    }

    // ---- 12. Daily bonus

    [Fact]
    public void DailyBonusOnTheFirstStartOfADayPaysCoinsOnce()
    {
        ReturningPlayerWithoutBonusDate();
        // Seed 1 makes it a coin bonus; no bonus date is saved, so the launch counts as the first
        // of the day.
        UnityEngine.Random.InitState(1);
        Launch();
        Assert.True(Shown("DailyBonus"));
        Assert.True(Shown("CoinBonusText"));

        // Collecting pays 25 on top of 50; the next launch the same day pays nothing more.
        Run("click CollectButton");
        Assert.False(Shown("DailyBonus"));
        Assert.Equal(75, Coins);

        Relaunch();
        Assert.False(Shown("DailyBonus"));
        Assert.Equal(75, Coins);
    }

    [Fact]
    public void DailyBonusDoubledByAWatchedVideoGivesFourUndos()
    {
        ReturningPlayerWithoutBonusDate();
        PlayerPrefs.SetString("lastDailyBonusDate", DateTime.UtcNow.AddDays(-1).ToString("M/dd/yyyy", CultureInfo.InvariantCulture));
        // Seed 0 makes it an undo bonus.
        UnityEngine.Random.InitState(0);
        Launch();
        Assert.True(Shown("UndoBonusText"));

        // A skipped video keeps the panel and the button and gives no undos; a watched one gives 4
        // undos and leaves the coins at 50.
        ADInterface.VideoWatched = false;
        Run("click DoubleButton");
        Assert.True(Shown("DailyBonus"));
        Assert.True(Interactable("DoubleButton"));
        Assert.Equal(0, UndoController.UndoQty());

        ADInterface.VideoWatched = true;
        Run("click DoubleButton");
        Assert.False(Shown("DailyBonus"));
        Assert.Equal(4, UndoController.UndoQty());
        Assert.Equal(50, Coins);
    }

    // ---- 13. Starter pack

    [Fact]
    public void StarterPackOfferedAfterTheFirstGameOverThenKeptAsAHomeButton()
    {
        // The first game runs under en-US and the later launch under en-GB, whose day and month
        // order differs.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        PlayToGameOver();
        Assert.True(Shown("GameOver"));
        Assert.True(Shown("StarterPack"));
        // The first game over offers the pack, and GameCount is 1.
        Assert.Equal(1, DontDestroyOnloadObject.GameCount);

        Run("click StarterPackCloseButton");
        Assert.False(Shown("StarterPack"));
        // Closing it raises the close counter to 1.
        Assert.Equal(1, PlayerPrefs.GetInt(StarterPackManager.PrefsStarterPackCloseCounter));

        // The phone's region changes before the next launch: the offer's deadline reads the same.
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        Relaunch();
        Assert.True(Shown("Home"));
        Assert.False(Shown("StarterPack"));
        Assert.True(Shown("StarterPackButton"));
        // After relaunch the offer lives on as a home button, whose countdown reads 1d 23h 59m,
        // just under two days.
        Assert.Equal("1d 23h 59m", TextOf("StarterPackCountdown"));
    }

    [Fact]
    public void StarterPackBackKeyAtGameOverLeavesTheOfferClosedAtHome()
    {
        PlayToGameOver();
        // The back key closes the offer; the continue button and the cash packet's close then lead
        // home, where the offer stays closed and its button shows.
        Run("key escape");
        Assert.False(Shown("StarterPack"));

        Run("click TapToContinueButton");
        Run("click CloseCashButton");
        Assert.True(Shown("Home"));
        Assert.False(Shown("StarterPack"));
        Assert.True(Shown("StarterPackButton"));
    }

    [Fact]
    public void StarterPackNotOfferedAfterALaterGameOver()
    {
        PlayToGameOver();
        Run("click StarterPackCloseButton");
        // A second game, relaunched and ended, makes GameCount 2 and brings no offer.
        StoreBoardWithOneLastSlot();
        Relaunch();

        FillTheLastSlot();

        Assert.True(Shown("GameOver"));
        Assert.False(Shown("StarterPack"));
        Assert.Equal(2, DontDestroyOnloadObject.GameCount);
    }

    [Fact]
    public void StarterPackBuy_UnpaidGivesNothing_PaidGivesThePackAndDropsTheOffer()
    {
        PlayToGameOver();
        int coins = Coins;
        int undos = UndoController.UndoQty();

        // Unpaid: refused and logged, the offer stays open and nothing is paid.
        Run("click StarterPackBuyButton");
        Assert.Contains("[Billing] " + StarterPackManager.StarterPackItemId + ": refused, unpaid", Log.ToString());
        Assert.True(Shown("StarterPack"));
        Assert.Equal(coins, Coins);
        Assert.Equal(undos, UndoController.UndoQty());

        // Paid: 500 coins and 5 undos, the offer closes, and after relaunch neither the offer nor
        // its button comes back.
        TabTale.PublisherSdk.PaysPurchases = true;
        Run("click StarterPackBuyButton");
        Assert.False(Shown("StarterPack"));
        Assert.Equal(coins + 500, Coins);
        Assert.Equal(undos + 5, UndoController.UndoQty());

        Relaunch();
        Assert.True(Shown("Home"));
        Assert.False(Shown("StarterPackButton"));
        Assert.False(Shown("StarterPack"));
    }

    [Fact]
    public void StarterPackButtonGoneOnceTheOfferHasRunOut()
    {
        // One game played and the offer closed once, with its end time a minute past in UTC; home
        // then shows no button.
        DontDestroyOnloadObject.GameCount = 1;
        PlayerPrefs.SetInt(StarterPackManager.PrefsStarterPackCloseCounter, 1);
        PlayerPrefs.SetString("starterPackEndTime", DateTime.UtcNow.AddMinutes(-1).ToString());
        LaunchPastTutorial();

        Assert.True(Shown("Home"));
        Assert.False(Shown("StarterPackButton"));
        Assert.False(Shown("StarterPack"));
    }

    // ---- 14. Shop

    [Fact]
    public void ShopFromTheHudCoinButtonSellsCoinsForAVideo()
    {
        LaunchPastTutorial();
        Run("click PlayButton");

        // The shop's coin pack is a video; watching it adds 25 coins and closes the shop.
        Run("click ShopButton");
        Assert.True(Shown("Shop"));
        Run("click CoinPackButton");

        Assert.False(Shown("Shop"));
        Assert.Equal(75, Coins);
        Assert.Equal("75", TextOf("HudCoinText"));
    }

    [Fact]
    public void ShopBackKeyClosesItOnlyWhenItIsOnTop()
    {
        LaunchPastTutorial();
        // Settings is opened over the shop; the first back key closes only settings, the second
        // the shop.
        Run("click HomeCoinButton");
        Run("click SettingsButton");

        Run("key escape");
        Assert.False(Shown("Settings"));
        Assert.True(Shown("Shop"));

        Run("key escape");
        Assert.False(Shown("Shop"));
    }

    [Fact]
    public void ShopPaysNothingForASkippedVideoAndOfflineItsVideoIsOff()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        Run("click ShopButton");

        // A skipped video closes the shop unpaid; offline the pack button is off.
        ADInterface.VideoWatched = false;
        Run("click CoinPackButton");
        Assert.False(Shown("Shop"));
        Assert.Equal(50, Coins);

        Run("offline");
        Run("click ShopButton");
        Assert.False(Interactable("CoinPackButton"));
    }

    // ---- 15. Pause, home, replay, welcome back

    [Fact]
    public void PauseStopsPlayAndResumeContinues()
    {
        LaunchPastTutorial();
        Run("click PlayButton");

        Run("click PauseButton");
        Assert.True(Shown("Pause"));
        // While paused a drag places nothing, so the grid stays empty.
        PlaceGroup();
        Assert.True(Grid.IsHexGridEmpty());

        Run("click ResumeButton");
        Assert.False(Shown("Pause"));
        PlaceGroup();
        Assert.False(Grid.IsHexGridEmpty());
    }

    [Fact]
    public void PauseHomeAbandonsTheStoredGame()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        // One turn, then pause and resume to store the game.
        PlaceGroup();
        Run("pause");
        Run("resume");

        Run("click PauseButton");
        // Home from the pause menu clears the board, so the next launch goes straight home without
        // welcome back.
        Run("click HomeButton");
        Run("wait 0.5");

        Assert.True(Shown("Home"));
        Assert.False(Shown("HUD"));
        Assert.True(Grid.IsHexGridEmpty());
        Relaunch();
        Assert.False(Shown("WelcomeBack"));
        Assert.True(Shown("Home"));
    }

    [Fact]
    public void PauseReplayStartsANewGameWithoutTheHomeScreen()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        PlaceGroup();

        Run("click PauseButton");
        // Replay starts a fresh game in the HUD with an empty board and score 0.
        Run("click ReplayButton");
        Run("wait 0.5");

        Assert.True(Shown("HUD"));
        Assert.False(Shown("Home"));
        Assert.False(Shown("Pause"));
        Assert.True(Grid.IsHexGridEmpty());
        Assert.Equal("0", TextOf("ScoreText"));
    }

    [Fact]
    public void StoredGameComesBackBehindWelcomeBackAndResumesWithItsScore()
    {
        StoreBoard("2,2,2");
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");
        // Placing the stored 2,2,2 group scores 6 and leaves a 3 at (2,15).
        PlaceGroup();
        Assert.Equal("6", TextOf("ScoreText"));
        Assert.Equal(3, Cell(2, 15));
        Run("pause");

        // After pause and relaunch the board and score return behind welcome back, which blocks
        // drags: the next group stays the same object.
        Relaunch();
        Assert.True(Shown("WelcomeBack"));
        Assert.Equal(3, Cell(2, 15));
        Assert.Equal("6", TextOf("ScoreText"));
        GameObject next = Grid.nextHexGroup;
        PlaceGroup();
        Assert.Same(next, Grid.nextHexGroup);

        // Once resumed, a drag places it and a new group takes its place.
        Run("click WelcomeResumeButton");
        Assert.False(Shown("WelcomeBack"));
        PlaceGroup();
        Assert.NotSame(next, Grid.nextHexGroup);
    }

    [Fact]
    public void WelcomeBackReplayAbandonsTheStoredGame()
    {
        StoreBoard("1,2,1", 0, 15, 1, 2, 15, 3);
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, 40);
        LaunchPastTutorial();

        // Replay on welcome back starts at score 0 with an empty board and clears the stored grid
        // string.
        Run("click WelcomeReplayButton");
        Run("wait 0.5");

        Assert.False(Shown("WelcomeBack"));
        Assert.True(Shown("HUD"));
        Assert.True(Grid.IsHexGridEmpty());
        Assert.Equal("0", TextOf("ScoreText"));
        Assert.Equal("", PlayerPrefs.GetString(HexGridManager.PrefsHexGridString));
    }

    // ---- 16. Settings

    [Fact]
    public void SoundAndMusicTogglesAreSavedAndApplied()
    {
        LaunchPastTutorial();
        Run("click SettingsButton");

        // Sound off mutes the listener and saves SoundMute as 1; music off mutes the source on
        // DontDestroyOnloadObject and saves MusicMute as 1.
        Run("click SoundToggle");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundMute"));
        Assert.True(Shown("SoundToggleOff"));
        Run("click MusicToggle");
        Assert.True(Music().mute);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicMute"));

        // Both are applied again after relaunch, and the toggle shows its off state.
        Relaunch();
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Music().mute);
        Run("click SettingsButton");
        Assert.True(Shown("SoundToggleOff"));
        Assert.False(Shown("SoundToggleOn"));

        // Sound back on restores volume 1 and leaves the music muted.
        Run("click SoundToggle");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundMute"));
        Assert.True(Music().mute);
    }

    [Fact]
    public void GameServicesButtonSignsInAndOut_WarnsOffline()
    {
        LaunchPastTutorial();
        Run("click SettingsButton");
        // The button's sprite name shows the sign-in state.
        Assert.Equal("SignIn", Find("GpgsButton").GetComponent<Image>().sprite.name);

        Run("click GpgsButton");
        Assert.False(Shown("Warning"));
        Assert.Equal("SignOut", Find("GpgsButton").GetComponent<Image>().sprite.name);
        Assert.Contains("[GameServices] signed in", Log.ToString());
        Run("click GpgsButton");
        Assert.Equal("SignIn", Find("GpgsButton").GetComponent<Image>().sprite.name);
        Assert.Contains("[GameServices] signed out", Log.ToString());

        // Offline a click shows the no-connection warning, and closing it returns to settings.
        Run("offline");
        Run("click GpgsButton");
        Assert.True(Shown("Warning"));
        Assert.Equal(NoInternet, TextOf("WarningText"));
        Run("click WarningCloseButton");
        Assert.False(Shown("Warning"));
        Assert.True(Shown("Settings"));
    }

    // ---- 17. Skins

    [Fact]
    public void SkinButtonRepaintsEverythingAndTheChoiceIsKept()
    {
        LaunchPastTutorial();
        // The camera's skin list; index 0 is in use at first.
        SkinData[] skins = Camera.main.GetComponent<SkinManager>().skinDatas;
        AssertPainted(skins[0]);

        // The skin button moves to index 1, saves it and repaints; the choice survives relaunch,
        // and another click goes back to 0.
        Run("click SkinButton");
        AssertPainted(skins[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedSkinIndex"));

        Relaunch();
        skins = Camera.main.GetComponent<SkinManager>().skinDatas;
        AssertPainted(skins[1]);

        Run("click SkinButton");
        AssertPainted(skins[0]);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedSkinIndex"));
    }

    [Fact]
    public void SkinChosenInPlayPaintsTheTilesThatComeLater()
    {
        LaunchPastTutorial();
        Run("click PlayButton");

        // The group waiting after this drag was made after the choice, so its tiles show the
        // chosen skin.
        Run("click HudSkinButton");
        PlaceGroup();

        int tiles = 0;
        foreach (SkinSprite skinned in Grid.nextHexGroup.GetComponentsInChildren<SkinSprite>())
        {
            // Hex1 to Hex9 are compared by enum order so only tile sprites are checked; tiles
            // counts them so an empty loop cannot pass.
            if (skinned.spriteType >= SkinSprite.SpriteTypes.Hex1 && skinned.spriteType <= SkinSprite.SpriteTypes.Hex9)
            {
                Assert.StartsWith("Day.hex", skinned.GetComponent<SpriteRenderer>().sprite.name);
                tiles++;
            }
        }
        Assert.NotEqual(0, tiles);
        Assert.Equal(Color.black, Find("ScoreText").GetComponent<Text>().color);
    }

    [Fact]
    public void SkinChosenAtGameOverRepaintsItsButtons()
    {
        PlayToGameOver();
        Run("click HudSkinButton");
        // Index 1 is where one click from the starting skin leads.
        SkinData skin = Camera.main.GetComponent<SkinManager>().skinDatas[1];

        Assert.Equal(skin.leaderboardButton, Find("LeaderboardButton").GetComponent<Image>().sprite);
        Assert.Equal(skin.shareButton, Find("ShareButton").GetComponent<Image>().sprite);
        Assert.Equal(skin.rateButton, Find("RateButton").GetComponent<Image>().sprite);
        // The panel hides these two before they first wake; shown, they take the chosen skin.
        Find("ReviveButton").SetActive(true);
        Find("RetryButton").SetActive(true);
        Assert.Equal(skin.reviveButton, Find("ReviveButton").GetComponent<Image>().sprite);
        Assert.Equal(skin.retryButton, Find("RetryButton").GetComponent<Image>().sprite);
    }

    // ---- 18. Leaderboard, rate, share

    [Fact]
    public void GameOverLeaderboardReachesGameServices_RateOpensTheStore_ShareSendsAScreenshot()
    {
        PlayToGameOver();
        Run("click LeaderboardButton");
        Assert.Contains("[GameServices] leaderboard", Log.ToString());

        Run("click RateButton");
        // Rate opens only the Play store page for this app's identifier.
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=" + Application.identifier }, EngineHost.OpenedUrls);

        // Share writes one PNG under DataPath within 0.1 s; its first four bytes are the PNG
        // signature, and the share log names the file as existing.
        Run("click ShareButton");
        Run("wait 0.1");
        string screenshot = Assert.Single(Directory.GetFiles(DataPath, "*.png"));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(screenshot)[..4]);
        Assert.Contains("[Share] Beat my score!", Log.ToString());
        Assert.Contains(screenshot + " (exists)", Log.ToString());
    }

    [Fact]
    public void GameOverRateAndLeaderboardWarnOffline()
    {
        PlayToGameOver();
        // Offline, rate and leaderboard both show the warning and no URL is opened.
        Run("offline");

        Run("click RateButton");
        Assert.True(Shown("Warning"));
        Assert.Equal(NoInternet, TextOf("WarningText"));
        Run("click WarningCloseButton");
        Assert.False(Shown("Warning"));

        Run("click LeaderboardButton");
        Assert.True(Shown("Warning"));
        Assert.Empty(EngineHost.OpenedUrls);
    }

    // ---- Helpers

    static void ReturningPlayerWithoutBonusDate()
    {
        // Presets the tip status and the new-player reward flag and leaves lastDailyBonusDate
        // unset.
        PlayerPrefs.SetInt(TipController.KeyTipStatus, 3);
        PlayerPrefs.SetInt(GlobalVariableInfor.GetRewardOfNew, 1);
    }

    // A stored game with that score, resumed; "Times" counts the red packets already paid.
    static void ReturnWithScore(int score)
    {
        StoreBoard("1,2,1", 0, 15, 1, 0, 13, 2, 2, 15, 3);
        PlayerPrefs.SetInt(ScoreManager.PrefsLastScore, score);
        // 500 gives 5 and 490 gives 4, the hundreds already passed, so launch owes no packet.
        PlayerPrefs.SetInt("Times", score / 100);
        LaunchPastTutorial();
        Run("click WelcomeResumeButton");
    }

    static void PlayToGameOver()
    {
        // A board one slot from full, launched and then filled, ends the game.
        StoreBoardWithOneLastSlot();
        LaunchPastTutorial();
        FillTheLastSlot();
    }

    static void PlaceGroup()
    {
        // Drags the next group from (1.925, -1.59) up to y 2 and gives it 2 s to settle.
        Run("drag 1.925 -1.59 1.925 2");
        Run("wait 2");
    }

    static void Tap(int column, int row)
    {
        // Column times xStep and row times yStepHalf, so (0,15) taps at x 0 and 15 half steps up;
        // the invariant culture keeps the decimal dot after a test changes CurrentCulture.
        Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", column * HexGridManager.xStep, row * HexGridManager.yStepHalf));
    }

    static int[,] Board()
    {
        // Copies every cell into a fresh array, so Assert.Equal compares two boards by value.
        var board = new int[HexGridManager.column, HexGridManager.row];
        for (int c = 0; c < HexGridManager.column; c++)
        {
            for (int r = 0; r < HexGridManager.row; r++)
            {
                board[c, r] = Cell(c, r);
            }
        }
        return board;
    }

    static List<int> GroupNumbers()
    {
        var numbers = new List<int>();
        // Numbers of the hexes under the first child of the next group, in child order.
        foreach (Transform hex in Grid.nextHexGroup.transform.GetChild(0))
        {
            numbers.Add(hex.GetComponent<Hex>().HexNumber);
        }
        return numbers;
    }

    static bool Shown(string name)
    {
        // activeInHierarchy, so a panel counts as shown only when its parents are active too.
        return Find(name).activeInHierarchy;
    }

    static bool Interactable(string name)
    {
        return Find(name).GetComponent<Button>().interactable;
    }

    static float BoxMaskY()
    {
        // The mask's y follows the box fill: 0 when full, -140 once emptied.
        return Find("SurpriseBoxMask").GetComponent<RectTransform>().anchoredPosition.y;
    }

    static AudioSource Music()
    {
        return Find("DontDestroyOnloadObject").GetComponent<AudioSource>();
    }

    static void AssertPainted(SkinData skin)
    {
        // Checks the background, grid, best score label and home button sprites against one skin.
        Assert.Equal(skin.baseColor, Camera.main.backgroundColor);
        Assert.Equal(skin.hexGridBgColor, Find("HexGridBg").GetComponent<SpriteRenderer>().color);
        Assert.Equal(skin.bestScoreTextColor, Find("BestScoreText").GetComponent<Text>().color);
        Assert.Equal(skin.skinChangeButton, Find("SkinButton").GetComponent<Image>().sprite);
        Assert.Equal(skin.playButton, Find("PlayButton").GetComponent<Image>().sprite);
        Assert.Equal(skin.settingsButton, Find("SettingsButton").GetComponent<Image>().sprite);
        Assert.Equal(skin.rv25CoinsButton, Find("CoinRVButton").GetComponent<Image>().sprite);
        Assert.Equal(skin.starterPackButton, Find("StarterPackButton").GetComponent<Image>().sprite);
    }
}
