/*
 * Drives the game-over panel. On enable it hides the revive and retry controls, counts the score
 * up from zero, and stores and shows the best score. It then goes straight through the continue
 * path, which ends the game and either opens a red-packet canvas or reloads the Main scene. A
 * five-second revive countdown shows one digit object per second and takes the same continue path
 * when it runs out, while the button handlers forward to the managers found on parent objects in
 * Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class GameOverManager : MonoBehaviour
{
    private int reviveSecondsLeft = 5;
    /// <summary>
    /// Indexed by seconds left, so slots 1 to 5 hold the countdown digits; CountRevive never shows
    /// slot 0.
    /// </summary>
    [SerializeField] private GameObject[] numbers = new GameObject[6];

    public Text bestScoreText;
    public Text scoreText;
    public GameObject tapToContinueButton; // Not part of reviveText!
    public GameObject reviveText;
    public GameObject reviveButton;
    public GameObject retryButton;

    [SerializeField]
    private GameObject buttonBottom;


    public CoinManager coinManager;
    public SurpriseBoxController surpriseBoxController;

    private PanelManager panelManager;
    private ScoreManager scoreManager;
    private SocialManager socialManager;

    void Awake()
    {
        panelManager = GetComponentInParent<PanelManager>();
        scoreManager = GetComponentInParent<ScoreManager>();
        socialManager = GetComponentInParent<SocialManager>();
    }

    void OnEnable()
    {
        tapToContinueButton.SetActive(false);
        reviveText.SetActive(false);
        reviveButton.SetActive(false);
        retryButton.SetActive(false);

        StartCoroutine(CountUpScore());

        // A new record is stored before the label is set, so the label shows the current score;
        // otherwise it shows the stored best.
        if (scoreManager.Score > scoreManager.GetBestScore())
        {
            scoreManager.StoreBestAndLastScore();
            bestScoreText.text = "最高分 " + scoreManager.Score.ToString();
        }
        else
        {
            bestScoreText.text = "最高分 " + scoreManager.GetBestScore().ToString(); 
        }

        OnClickTapToContinueButton();
        scoreManager.StoreBestScore24();

        if(DontDestroyOnloadObject.GameCount == 0)
           panelManager.ShowStarterPackPanel();
    }
    /// <summary>
    /// 复活按钮显示
    /// </summary>
    private void ShowRevive()
    {
        tapToContinueButton.SetActive(true);
        reviveText.SetActive(true);
        reviveButton.SetActive(true);
        retryButton.SetActive(false);

        reviveSecondsLeft = 5;
        StartCoroutine(CountRevive());
    }

    public void OnReviveCountdownAnimationFinished()
    {
        GameManager.Instance.GameOver();
        return;
    }

    public void OnClickTapToContinueButton()
    {
        GameManager.Instance.GameOver();
        PlayerPrefs.SetInt("Times",0);
        // With the red gift on, the scene is not reloaded; instead the red-packet canvas is loaded
        // from Resources, both stored counters go up by one (3 becomes 4) and Lose is set to 1.
        if (BuildSetting.Instance.showRedGift)
        {
            Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
            int completeNumber = GlobalVariableInfor.GetCompleteRedPacketCount();
            PlayerPrefs.SetInt(GlobalVariableInfor.CompleteRedPacketCount, ++completeNumber);
            int gameOverNumber = GlobalVariableInfor.GetCompleteNumber();
            PlayerPrefs.SetInt(GlobalVariableInfor.CompleteNumberKey, ++gameOverNumber);
            PlayerPrefs.SetInt("Lose",1);
        }
        else
        {
            SceneManager.LoadScene("Main");
        }
    }

    public void OnClickRetryButton()
    {
        GameManager.Instance.Retry(false);
    }

    private IEnumerator CountRevive()
    {
        // Each pass hides every digit, shows the one for the current count and waits one unscaled
        // second, so 5, 4, 3, 2, 1 run over five seconds even while Time.timeScale is zero.
        while (reviveSecondsLeft > 0)
        {
            foreach (GameObject number in numbers)
            {
                number.SetActive(false);
            }
            numbers[reviveSecondsLeft].SetActive(true);

            yield return new WaitForSecondsRealtime(1);
            reviveSecondsLeft--;
        }
        if (reviveSecondsLeft <= 0)
        {
            OnClickTapToContinueButton();
        }
    }

    public void OnClickReviveButton()
    {
        
    }
    
    /// <summary>
    /// Passes the remaining seconds and the outcome to GameManager.Revive; the panel hides itself
    /// only when the outcome is true.
    /// </summary>
    void RebornCallBack(bool result)
    {
        GameManager.Instance.Revive(reviveSecondsLeft,result);
        if (result)
        {
            gameObject.SetActive(false); 
        }
    }

    public void OnClickRemoveAds()
    {
        PublishingService.Instance.PurchaseItem(PublishingService.RemoveAdsItemId);
    }

    public void OnClickLeaderboardButton()
    {
        socialManager.ShowLeaderboard();
    }

    public void OnClickShareButton()
    {
        socialManager.Share();
    }

    public void OnClickRateButton()
    {
        socialManager.Rate();
    }

    private IEnumerator CountUpScore()
    {
        float time = 0;
        // time grows by twice the frame delta, so the count-up lasts about half a second; on the
        // last pass time is at or past 1, which Lerp clamps, so the label ends on the exact score.
        while (time < 1)
        {
            time += 2f * Time.deltaTime;
            scoreText.text = Mathf.RoundToInt(Mathf.Lerp(0, scoreManager.Score, time)).ToString();
            yield return null;
        }
    }
}
