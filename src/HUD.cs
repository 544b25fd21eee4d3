/*
 * Button handlers for the game HUD. The coin button opens the shop, tagged with this screen and
 * button, and the skin and pause buttons pass the click to their managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public void OnClickCoinButton()
    {
        GameManager.Instance.PanelMngr.ShowShopPanel("MainScreen", "AddCoinButton");
    }

    public void OnClickChangeSkinButton()
    {
        Camera.main.GetComponent<SkinManager>().ChangeSkin();
    }

    public void OnClickPauseButton()
    {
        GameManager.Instance.Pause(true);
    }

}
