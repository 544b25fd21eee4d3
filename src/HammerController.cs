/*
 * Runs the hammer power-up, which removes one hex from the grid. Pressing the button arms it,
 * paying with coins when there are enough and otherwise with one use granted by a rewarded video,
 * or sending the player to the shop. While it is armed, a rotating marker sits on every occupied
 * cell, and the next mouse press either hits a cell or disarms. GameManager.IsPowerUpAble stays
 * false while armed, and each hit doubles the price, which is saved on quit during play or pause
 * and read back once on the next load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class HammerController : MonoBehaviour
{
    private const string PrefsHammerPrice = "HammerPrice";
    private const int DefaultPrice = 20; 

    private int price = DefaultPrice;

    /// <summary>
    /// Static, so all instances share it; once a video grants a hammer it stays false, and later
    /// shortfalls go to the balance or the shop instead of another video.
    /// </summary>
    public static bool HammerForRV = true;

    public Animator hammerHitAnin;
    public RectTransform hammerPositionAnim;

    public GameObject circleRotating;

    private List<GameObject> xList = new List<GameObject>();
    private Button hammerButton;
    private HexGridManager hexGridManager;
    private PanelManager panelManager;
    private ConnectionManager connectionManager;

    public Text priceText;
    public GameObject coinPrice;
    public GameObject rvPrice;
    public CoinManager coinManager;
    public GameObject numberOfHammer;

    private Vector2 defaultPosition;
    private bool clicked;
    private int hammerBalance;
    private bool usedWithRV;

    void Awake()
    {
        hammerButton = GetComponent<Button>();
        panelManager = GameObject.Find("Canvas").GetComponent<PanelManager>();
        hexGridManager = GameObject.Find("HexGridManager").GetComponent<HexGridManager>();
        connectionManager = GameObject.Find("ConnectionManager").GetComponent<ConnectionManager>();
        RestoreHammerPrice();
    }

    private void RestoreHammerPrice()
    {
        // Reads the saved price and then overwrites the saved value with the default, so a raised
        // price survives only if StoreHammerPrice writes it again before the next load.
        price = PlayerPrefs.GetInt(PrefsHammerPrice, DefaultPrice);
        PlayerPrefs.SetInt(PrefsHammerPrice, DefaultPrice);
    }
    void Start()
    {
        defaultPosition = hammerPositionAnim.anchoredPosition;
        clicked = false;
        Refresh();
    }

    public void Refresh()
    {
        priceText.text = price.ToString();
        // The ad price replaces the coin price only when coins fall short and a video can still be
        // offered.
        if (coinManager.Coin < price && HammerForRV)
        {
            coinPrice.SetActive(false);
            rvPrice.SetActive(true);
        }
        else
        {
            coinPrice.SetActive(true);
            rvPrice.SetActive(false);
        }
     

        if (gameObject.activeInHierarchy)
        {
          // The button is enabled only when the grid holds a hex and the second tip is done; the
          // first child image is tinted to match.
          if (! hexGridManager.IsHexGridEmpty() && TipController.IsTip2Completed())
          {
                hammerButton.interactable = true;
                transform.GetChild(0).GetComponent<Image>().color = Color.white;
          }
          else
          {
                hammerButton.interactable = false;
                transform.GetChild(0).GetComponent<Image>().color = hammerButton.colors.disabledColor;
          }
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && clicked)
        {
            var mousePosition = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            bool hasHit = false;
            for (int c = 0; c < HexGridManager.column; c++)
            {
                for (int r = 0; r < HexGridManager.row; r++)
                {
                    // An occupied cell counts as hit when its centre lies within 0.27 world units
                    // of the pressed point.
                    if (hexGridManager.hexGrid[c, r] != null &&
                        Vector2.Distance(hexGridManager.hexGrid[c, r].position,mousePosition) < 0.27f)
                    {
                        // Coins are taken only if the player can pay; otherwise the hit uses the
                        // balance from the ad, which a paid hit keeps.
                        if (coinManager.Coin >= price)
                        {
                            coinManager.Coin -= price;
                        }
                        else
                        {
                            hammerBalance = 0;
                        }

                        hammerHitAnin.SetTrigger("Hit");
                        if (hammerBalance == 0)
                        {
                            numberOfHammer.SetActive(false);
                        }
                        rvPrice.SetActive(true);
                        clicked = false;

                        ClearX();
                        // The hammer overlay moves to the screen point 0.5 right of and 0.4 above
                        // the hit cell, in world units.
                        Vector2 position = Camera.main.WorldToScreenPoint(new Vector2(hexGridManager.hexGrid[c, r].position.x+0.5f, hexGridManager.hexGrid[c, r].position.y+0.4f));
                        hammerPositionAnim.GetComponent<RectTransform>().position = new Vector2(position.x, position.y);
                        StartCoroutine(MoveTargetPosition(c, r));
                        hasHit = true;
                        GameManager.Instance.IsPowerUpAble = true;
                        usedWithRV = false;
                        // Every hit doubles the price, whether coins were paid or not: 20, then
                        // 40, then 80.
                        price *= 2;
                        Refresh();
                    }
                }
            }
            // A press that lands on no cell disarms after 0.1 seconds.
            if(!hasHit)
                Invoke("Unclick",0.1f);
        }
    }

    private void Click()
    {
        GameManager.Instance.IsPowerUpAble = false;
        for (int c = 0; c < HexGridManager.column; c++)
        {
            for (int r = 0; r < HexGridManager.row; r++)
            {
                if (hexGridManager.hexGrid[c, r] != null)
                {
                    // Markers are kept in xList so that ClearX can destroy them on a hit or a
                    // disarm.
                    xList.Add(Instantiate(circleRotating,
                                                     hexGridManager.hexGrid[c, r].position,
                                                     circleRotating.transform.rotation));
                }
            }
        }

        clicked = true;
        GetComponent<Animator>().SetTrigger("HammerEnable");
    }

    private void ClearX()
    {
        for (int i = 0; i < xList.Count; i++)
        {
            Destroy(xList[i]);
        }
        xList.Clear();
    }

    private void Unclick()
    {
        GameManager.Instance.IsPowerUpAble = true;
        clicked = false;
        ClearX();
        GetComponent<Animator>().SetTrigger("HammerNormal");
    }
    private IEnumerator MoveTargetPosition(int c, int r)
    {
        // The cell is removed only half a second after the hit; its connection is dropped by
        // instance ID and the cell is nulled before DeleteHexs runs.
        yield return new WaitForSeconds(0.5f);

        GetComponent<AudioSource>().Play();
        connectionManager.RemoveConnection(hexGridManager.hexGrid[c, r].gameObject.GetInstanceID());
        
        hexGridManager.hexGrid[c, r].GetComponent<Hex>().StartDisappear(hexGridManager.hexGrid[c, r].position);
        hexGridManager.hexGrid[c, r] = null;
        StartCoroutine(hexGridManager.DeleteHexs());


        clicked = false;
        ClearX();

        yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().SetTrigger("HammerNormal");
        hammerPositionAnim.anchoredPosition = defaultPosition;
    }

    private void StoreHammerPrice()
    {
        PlayerPrefs.SetInt(PrefsHammerPrice, price);
    }

    void OnApplicationQuit()
    {
        // Outside play or pause nothing is written, so the next load starts at the default that
        // RestoreHammerPrice left.
        if(GameManager.Instance.IsPlay() || GameManager.Instance.IsPause())
            StoreHammerPrice();
    }

    public void ClickHammer()
    {
        // Ignored while already armed, while power-ups are locked, or while the grid can spawn.
        if (clicked || ! GameManager.Instance.IsPowerUpAble || hexGridManager.Spawnable)
            return;

        // Coins are checked first, then a video while HammerForRV holds, then an ad-granted
        // balance, and last the shop.
        if (coinManager.Coin >= price)
        {
            Debug.Log("ClickHammer");
            Click();
        }
        else if(HammerForRV)
        {
            MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.AddOnceProp,
                AddOnceHammerCallBack);
        }
        else
        {
            if (hammerBalance > 0)
                Click();
            else
            {
                panelManager.ShowShopPanel("MainScreen", "NotEnoughCoins");
            }
                
        }
    }

    void AddOnceHammerCallBack(bool result)
    {
        // A false result changes nothing; success grants one hammer, shows its badge and hides the
        // ad price.
        if (result)
        {
            HammerForRV = false;
            hammerBalance = 1;
            usedWithRV = true;
            numberOfHammer.SetActive(true);
            rvPrice.SetActive(false);
        }
    }
}
