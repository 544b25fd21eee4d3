/*
 * Swaps the home screen and the gameplay HUD against each other, and shows or hides popups while
 * keeping a list of them in the order they were last shown, so callers can ask which one is on
 * top. The shop and warning popups are set up through their own components before they are shown.
 * Closing the welcome-back popup also unpauses the GameManager. The home, HUD and game-over panels
 * are switched directly and never enter the popup list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the screens and popups under the canvas. Open popups are kept in order, so
/// the back key acts only on the one on top.
/// </summary>
public class PanelManager : MonoBehaviour
{
    public GameObject homePanel;
    public GameObject hudPanel;
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public GameObject shopPanel;
    public GameObject dailyBonusPanel;
    public GameObject starterPackPanel;
    public GameObject settingsPanel;
    public GameObject warningPanel;
    public GameObject welcomeBackPanel;

    /// <summary>
    /// Popups in the order they were last shown; the last entry is the one on top, and each popup
    /// appears here at most once.
    /// </summary>
    private List<GameObject> openedPopups = new List<GameObject>();

    void ShowPopup(GameObject popup)
    {
        // Removing first moves a popup that is already open to the top instead of listing it
        // twice, so closing it later clears it completely.
        openedPopups.Remove(popup);
        openedPopups.Add(popup);
        popup.SetActive(true);
    }

    void ClosePopup(GameObject popup)
    {
        // Closing a popup that is not in the list only deactivates it, because Remove then changes
        // nothing.
        openedPopups.Remove(popup);
        popup.SetActive(false);
    }

    public bool IsLastOpenedPopup(GameObject popup)
    {
        // This is false when no popup is open, so an empty list is never indexed; the home, HUD
        // and game-over panels never count as the top popup.
        return openedPopups.Count > 0 && openedPopups[openedPopups.Count - 1] == popup;
    }

    /// <summary>
    /// The home screen and the gameplay HUD take turns.
    /// </summary>
    public void ShowHomePanel()
    {
        // Neither screen is added to openedPopups.
        hudPanel.SetActive(false);
        homePanel.SetActive(true);
    }

    public void CloseHomePanel()
    {
        homePanel.SetActive(false);
        hudPanel.SetActive(true);
    }

    public void ShowGameOverPanel()
    {
        // This is set active directly, bypassing the popup list, so it is never reported as the
        // top popup.
        gameOverPanel.SetActive(true);
    }

    public void CloseGameOverPanel()
    {
        gameOverPanel.SetActive(false);
    }

    public void ShowShopPanel(string source, string sourceType)
    {
        // The source fields are set before ShowPopup, so they are already in place when the panel
        // becomes active.
        Shop shop = shopPanel.GetComponent<Shop>();
        shop.shopSource = source;
        shop.shopSourceType = sourceType;
        ShowPopup(shopPanel);
    }

    public void CloseShopPanel()
    {
        ClosePopup(shopPanel);
    }

    public void ShowDailyBonusPanel()
    {
        ShowPopup(dailyBonusPanel);
    }

    public void CloseDailyBonusPanel()
    {
        ClosePopup(dailyBonusPanel);
    }

    public void ShowStarterPackPanel()
    {
        ShowPopup(starterPackPanel);
    }

    public void CloseStarterPackPanel()
    {
        ClosePopup(starterPackPanel);
    }

    public void ShowSettingsPanel()
    {
        ShowPopup(settingsPanel);
    }

    public void CloseSettingsPanel()
    {
        ClosePopup(settingsPanel);
    }

    public void ShowWarningPanel(WarningTypes warningType)
    {
        // Setup runs before the panel is activated, so the warning content is chosen by the time
        // it appears.
        warningPanel.GetComponent<WarningPanel>().Setup(warningType);
        ShowPopup(warningPanel);
    }

    public void CloseWarningPanel()
    {
        ClosePopup(warningPanel);
    }

    public void ShowWelcomeBack()
    {
        ShowPopup(welcomeBackPanel);
    }

    /// <summary>
    /// Resumes the restored game.
    /// </summary>
    public void CloseWelcomeBack()
    {
        ClosePopup(welcomeBackPanel);
        // The popup leaves the list before the game resumes.
        GameManager.Instance.Unpause();
    }

    public void ShowPausePanel()
    {
        ShowPopup(pausePanel);
    }

    public void ClosePausePanel()
    {
        ClosePopup(pausePanel);
    }
}
