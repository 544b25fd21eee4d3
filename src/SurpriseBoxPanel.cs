/*
 * Drives the surprise box popup. Enabling the panel resets the prize card and pauses the game.
 * Watching a rewarded video through ADInterface opens the box and randomly gives either coins or
 * undos by writing them straight to PlayerPrefs. ClickGet disables itself and starts the card
 * animation. ClickClose hides the panel, resets the controller's baseline after a successful
 * video, and unpauses the game. Escape closes the panel as well.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurpriseBoxPanel : MonoBehaviour
{

    public Button rVideoButton;
    public SurpriseBoxController surpriseBoxController;
    public GameObject prizePanel;
    public GameObject winAPrizePanel;
    
    public GameObject cardCoin;
    public GameObject cardUndo;

    public UndoController undoController;

    public GameObject boxOpened;
    public GameObject boxOpenedWithCard;
    public Image prizeCard;
    public Image popUpImage;
    public Image surpriseBoxPanelImage;
    public PrizeCardController prizeCardController;
    public Button getButton;

    private CoinManager coinManager;
    /// <summary>
    /// The card's start position, restored in Start and in every OnEnable so that each opening
    /// begins from the same spot.
    /// </summary>
    private Vector2 firstPosition = new Vector2(0, 65f);

    private bool isSuccessVideo;

    public RectTransform prizeCardRect;
    void Start()
    {
        coinManager = GameObject.Find("Coin").GetComponent<CoinManager>();

        isSuccessVideo = false;
        prizeCardRect.anchoredPosition = firstPosition;
    }

    void OnEnable()
    {
        winAPrizePanel.SetActive(true);
        prizePanel.SetActive(false);

        prizeCardRect.anchoredPosition = firstPosition;
        prizeCardRect.localScale = new Vector3(1, 1, 1);

        cardCoin.transform.parent.gameObject.SetActive(true);
        cardUndo.transform.parent.gameObject.SetActive(true);

        // The game is paused whenever the panel appears, and ClickClose undoes this with Unpause.
        GameManager.Instance.Pause(false);

    }

    public void ClickRVideo()
    {
        // Turned off until the ad callback returns, which blocks repeated ad requests.
        rVideoButton.interactable = false;

        MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.WinAPrize, WinAPrizeCallBack);
    }

    private void WinAPrizeCallBack(bool result)
    {

        // Re-enabled whether or not the video succeeded, so a failed video can be retried.
        rVideoButton.interactable = true;
        if (result)
        {
            SucceedSurpriseBoxOpen();
            // Remembered so that ClickClose resets the box progress only after a reward was given.
            isSuccessVideo = true;
        }
    }

    private void SucceedSurpriseBoxOpen()
    {
        boxOpenedWithCard.SetActive(true);
        boxOpened.SetActive(false);

        prizeCard.enabled = false;

        winAPrizePanel.SetActive(false);
        prizePanel.SetActive(true);

        // Random.Range with integers excludes the maximum, so undos are 1–5 and coins are 20, 40,
        // 60, 80 or 100.
        int basicUndoCounter = UnityEngine.Random.Range(1, 6);
        int basicCoinCounter = UnityEngine.Random.Range(1, 6) * 20;

        cardCoin.transform.GetChild(0).GetComponent<Text>().text = basicCoinCounter.ToString();
        cardUndo.transform.GetChild(0).GetComponent<Text>().text = basicUndoCounter.ToString();

        cardCoin.SetActive(false);
        cardUndo.SetActive(false);
        
        // Returns 0 or 1 with equal chance. Both labels were filled above, but only the winning
        // card is made visible here.
        switch(UnityEngine.Random.Range(0,2))
        {
            case 0:
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + basicCoinCounter);
                cardCoin.SetActive(true);
                break;
            case 1:
                PlayerPrefs.SetInt("undo", PlayerPrefs.GetInt("undo") + basicUndoCounter);
                cardUndo.SetActive(true);
                break;
           
        }

      
   
    }

    public void ClickClose()
    {
        // Re-enabled here, since ClickGet disabled it for the rest of this opening.
        getButton.interactable = true;

        this.gameObject.SetActive(false);

        // The baseline moves to the current score only after a rewarded video, so closing without
        // one keeps the box full.
        if (isSuccessVideo)
        {
            surpriseBoxController.SucceedSurpriseBox(GameManager.Instance.ScoreMngr.Score);
        }

        isSuccessVideo = false;

        GameManager.Instance.Unpause();
    }

    void Update()
    {
        // Unlike StarterPackManager, this Escape handler does not check for a topmost popup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
    }

    public void ClickGet()
    {
        getButton.interactable = false;


        boxOpenedWithCard.SetActive(false);
        boxOpened.SetActive(true);

        prizeCard.enabled = true;
        // Card movement is handed to PrizeCardController, and getButton stays disabled until
        // ClickClose.
        prizeCardController.MoveToNextPosition();

    }

    public void ClosePopUp()
    {
        // The card is moved out of this panel first, so deactivating the panel in ClickClose does
        // not also hide the card.
        prizeCard.transform.SetParent(transform.parent);
        ClickClose();
    }
}
