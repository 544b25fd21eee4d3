/*
 * Runs the home screen: best score and coin texts, a rewarded video for coins, and the starter
 * pack panel and button. Awake subscribes to rewarded-video availability, and OnDestroy
 * unsubscribes. OnEnable refreshes the texts and may open the starter pack panel. Update hides the
 * starter pack button once its countdown ends and runs the tutorial tip on the coin video button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour
{
    public Text bestScoreText;
    public Text coin;
    public CoinManager coinManager;
    public Button coinRVButton;
    public GameObject starterPackButton;
    public GameObject moreGame;

    private ScoreManager scoreManager;
    private Countdown countDown;
    private DailyDate dailyDate;
    /// <summary>
    /// When set, ShowOrHideTips shows the coin video tip and clears this after two seconds.
    /// </summary>
    public static bool isPlayTutorialTips = false;

    void Awake()
    {
        scoreManager = GetComponentInParent<ScoreManager>();
        dailyDate = GetComponentInParent<DailyDate>();
        countDown = starterPackButton.GetComponentInChildren<Countdown>();
        PublishingService.Instance.OnRewardedVideoAvailabilityChanged += OnRewardedVideoAvailabilityChanged;
        // Child 0 of the coin video button is the tip, hidden until requested.
        coinRVButton.transform.GetChild(0).gameObject.SetActive(false);
        if (gameObject.activeSelf)
        {
            ADInterface.Instance.SendADEvent(ADType.CPAD, ADSpot.Main);
        }
    }

    void Start()
    {
        if (dailyDate.CheckRangeOfDates())
        {
            GameManager.Instance.PanelMngr.ShowDailyBonusPanel();
        }
        moreGame.SetActive(BuildSetting.Instance.showMoreGame);
    }

    public void MoreGameOnClick()
    {
        PlatformSetting.Instance.MoreGame();
    }

    void Update()
    {
        if (countDown.CheckZeroTime())
        {
            starterPackButton.SetActive(false);
        }
        StartCoroutine("ShowOrHideTips");

    }
    /// <summary>
    /// With the flag set, shows the tip for two seconds, then clears the flag and hides it;
    /// otherwise it just waits one frame.
    /// </summary>
    IEnumerator ShowOrHideTips()
    {
        if (isPlayTutorialTips)
        {
            coinRVButton.transform.GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
            isPlayTutorialTips = false;
            coinRVButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            yield return null;
        }
    }
    void OnDestroy()
    {
        // Removes the handler so the publishing singleton no longer holds a delegate to this
        // destroyed object.
        PublishingService.Instance.OnRewardedVideoAvailabilityChanged -= OnRewardedVideoAvailabilityChanged;
    }

    void OnEnable()
    {
        // Opens the starter pack by itself only when it is unpurchased, at least one game has been
        // played, StarterPackManager has not shown it yet, and its countdown is still running.
        if (PlayerPrefs.GetInt("purchasedStarterPack", 0) == 0 && DontDestroyOnloadObject.GameCount > 0 && !StarterPackManager.StarterPackShowed && !countDown.CheckZeroTime())
        {
            GameManager.Instance.PanelMngr.ShowStarterPackPanel();
        }
        CheckStarterPackButton();
        bestScoreText.text = "最高分: " + scoreManager.GetBestScore().ToString();
        coin.text = coinManager.Coin.ToString();
        UpdateRvButton();
    }

    /// <summary>
    /// Shows the button once the starter pack panel has been closed at least once. The bounce plays
    /// only after the first close and only once ever, because bouncedAnimation is saved. A purchase
    /// hides the button; any other state leaves it as it is.
    /// </summary>
    public void CheckStarterPackButton()
    {
        if (DontDestroyOnloadObject.GameCount > 0 && !countDown.CheckZeroTime() && PlayerPrefs.GetInt("starterPackCloseCounter", 0) != 0 && PlayerPrefs.GetInt("purchasedStarterPack", 0) == 0)
        {
            starterPackButton.SetActive(true);
            if (PlayerPrefs.GetInt("starterPackCloseCounter", 0) == 1 && PlayerPrefs.GetInt("bouncedAnimation", 0) == 0)
            {
                
                starterPackButton.GetComponent<Animator>().SetBool("zoom", true);
                PlayerPrefs.SetInt("bouncedAnimation", 1);
            }
        }
        else if (PlayerPrefs.GetInt("purchasedStarterPack", 0) == 1)
        {
            starterPackButton.SetActive(false);
        }

    }

    public void OnClickCoinButton()
    {

        GameManager.Instance.PanelMngr.ShowShopPanel("HomeScreen", "AddCoinButton");
    }

    void OnRewardedVideoAvailabilityChanged(bool isRvAvailable)
    {
        UpdateRvButton();
    }

    void UpdateRvButton()
    {
        coinRVButton.interactable = true;
    }

    public void OnClickGetCoinRVButton()
    {
        // Disabled during the video so it cannot be requested twice; AddCoinCallBack enables it
        // again whatever the result.
        coinRVButton.interactable = false;

        ADInterface.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.AddCoin, AddCoinCallBack);
    }

    void AddCoinCallBack(bool result)
    {
        coinRVButton.interactable = true;
        if (result)
        {
            coinManager.Coin += 25;
        }
    }

    public void OnClickStarterPack()
    {
        GameManager.Instance.PanelMngr.ShowStarterPackPanel();
    }

    public void OnClickRemoveAds()
    {
        PublishingService.Instance.PurchaseItem(PublishingService.RemoveAdsItemId);
    }
}
