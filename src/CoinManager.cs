/*
 * Stores the coin balance in PlayerPrefs and shows it in every bound Text. EarnHex plays a sound
 * and sends a coin animation from a hex's screen position to the coin icon. When the coin lands,
 * the animation's callback adds one coin through the setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : MonoBehaviour
{
    public Text[] coinTexts;

    public GameObject hexCoinImage;

    public GameObject coinAnimPrefab;

    public TrashController trashController;
	public HammerController hammerController;

    Transform canvasTransform;

    public const string CoinKey = "coin";

    public const int DefaultCoin = 50;
    public const int CoinForRV = 30;

    public int Coin
    {
        get
        {
            // A missing key and a stored -1 both read as -1, so the first read seeds the balance
            // with 50.
            if (PlayerPrefs.GetInt(CoinKey, -1) == -1)
            {
                PlayerPrefs.SetInt(CoinKey, DefaultCoin);
            }
            return PlayerPrefs.GetInt(CoinKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(CoinKey, value);
            RefreshText();
			hammerController.Refresh();
            trashController.Refresh();
        }
    }

    void Awake()
    {
        RefreshText();
    }

    public void EarnHex(Vector2 hexPosition)
    {
        gameObject.GetComponent<AudioSource>().Play();
        // The spawned animation is a UI child of the icon and is placed through its RectTransform,
        // so the world position is first turned into screen coordinates.
        Vector2 hexUIPosition = Camera.main.WorldToScreenPoint(hexPosition);
        var anim = Instantiate(coinAnimPrefab);
        anim.transform.SetParent(hexCoinImage.transform);
        (anim.GetComponent<RectTransform>()).position = hexUIPosition;
        anim.GetComponent<CoinAnimControl>().StartAnim(hexCoinImage.transform.position, IncreaseAndRefresh);
    }

    public void IncreaseAndRefresh()
    {
        // Goes through the setter, so each landed coin is saved and also refreshes the texts,
        // hammer and trash.
        ++this.Coin;
    }

    public void RefreshText()
    {
        foreach (var text in coinTexts)
            text.text = Coin.ToString();
    }

}
