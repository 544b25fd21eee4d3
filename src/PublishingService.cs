using System;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

#if UNITY_IPHONE
using UnityEngine.iOS;
#endif

public class PublishingService : MonoBehaviour 
{
    public static PublishingService Instance { get; set; }
    public const string RemoveAdsItemId = "removeads";
    private const string PrefsAreAdsEnabled = "areAdsEnabled";

    public event Action OnMuteSound;
    public event Action OnUnmuteSound;
    public event Action OnSceneTransitionShown;
    public event Action OnSessionStartShown;
    public event Action OnSessionStartHidden;
    public event Action<bool> OnRewardedVideoAvailabilityChanged;
    public event Action<InAppPurchasableItem, bool> OnPurchaseOrRestoreSucceeded;
    public event Action<InAppPurchasableItem> OnPurchaseFailed;
    public event Action OnGameServicesLoginSucceeded;
    public event Action OnGameServicesLoginFailed;
    public event Action OnGameServicesLogout;
    public event Action OnNewSession;
    public event Action OnRestartGame;

    private Dictionary<string, Action> mLocationManagerCompletionDelegates = new Dictionary<string, Action>();
    private Action<bool> mRewardedVideoResultDelegate;
    private bool mAreAdsEnabled = true;
    private PublisherSdk mSdk;

    #region Purchases
    public void ReportPurchase(string price, string currencyCode, string productId)
    {}

    public void PurchaseItem(string itemId)
    {
        mSdk.Purchase(itemId);
    }

    public void RestorePurchases(string itemId)
    {}
	#endregion

    #region Ads
    public bool AreAdsEnabled()
    {
        return mAreAdsEnabled;
    }


    #endregion

    #region GPG Login Management
    public bool IsLoggedInGameServices()
    {
        return mSdk.IsSignedIn;
    }

    public void LoginGameServices()
    {
        mSdk.SignIn();
    }

    public void LogoutGameServices()
    {
        mSdk.SignOut();
        if (OnGameServicesLogout != null)
        {
            OnGameServicesLogout();
        }
    }
	
    public void ShowRateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

	public void ShowLeaderboard()
	{
		mSdk.ShowLeaderboard();
	}

	public void ReportScore(LeaderboardId leaderboardId, long score)
	{}
	#endregion


    #region Monobehaviour Events
    void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        Instance = this;
        mAreAdsEnabled = PlayerPrefs.GetInt(PrefsAreAdsEnabled, 1) == 1;
        mSdk = new PublisherSdk();
        mSdk.SocialLoggedIn += OnSocialLoggedIn;
        mSdk.BillingPurchased += OnBillingPurchased;
    }

    #endregion

    #region Publishing Listeners
    void OnPauseGameMusicEvent(bool isMute)
    {
        if (isMute)
        {
            if (OnMuteSound != null)
                OnMuteSound();
        }
        else
        {
            if (OnUnmuteSound != null)
                OnUnmuteSound();
        }
    }

    void OnRewardedAdDidClosedWithResultEvent(bool isSuccess)
    {
        if (mRewardedVideoResultDelegate != null)
        {
            mRewardedVideoResultDelegate(isSuccess);
        }

        mRewardedVideoResultDelegate = null;
    }

    void OnBillingPurchased(PurchaseIAPResult purchaseIAPResult)
    {
        if (purchaseIAPResult.result == PurchaseIAPResultCode.Success && purchaseIAPResult.error == BillerErrors.NO_ERROR)
        {
            if (purchaseIAPResult.purchasedItem.id == RemoveAdsItemId)
            {
                mAreAdsEnabled = false;
                PlayerPrefs.SetInt(PrefsAreAdsEnabled, 0);
            }
            if (OnPurchaseOrRestoreSucceeded != null)
                OnPurchaseOrRestoreSucceeded(purchaseIAPResult.purchasedItem, false);
        }
        else
        {
            if (OnPurchaseFailed != null)
                OnPurchaseFailed(purchaseIAPResult.purchasedItem);
        }
    }

    void OnSocialLoggedIn(bool isSuccess)
    {
        if (isSuccess)
        {
            if (OnGameServicesLoginSucceeded != null)
                OnGameServicesLoginSucceeded();
        }
        else
        {
            if (OnGameServicesLoginFailed != null)
                OnGameServicesLoginFailed();
        }
    }
    #endregion
}
