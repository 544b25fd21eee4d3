using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Manage the pause panel, that provide buttons to Quit, Retry, ressume, access to Settings,.. basicly 
/// PRovide links to different kind of buttons and monobehaviour that provide functions to these buttons.
/// </summary>
public class PausePanel : MonoBehaviour
{
    /// <summary>
    /// The score is stored before abandoning, because both exits end the current run.
    /// </summary>
    public void OnClickHomeButton()
    {
        // Save score before quitting
        GameManager.Instance.ScoreMngr.StoreBestAndLastScore();
        GameManager.Instance.MissionAbandon();
        GameManager.Instance.CallBackToMainMenuLocation();
    }

    public void OnClickReplayButton()
    {
        GameManager.Instance.ScoreMngr.StoreBestAndLastScore();
        GameManager.Instance.MissionAbandon();
        GameManager.Instance.Retry(true);
    }

    public void OnClikSettingsButton()
    {
        GameManager.Instance.PanelMngr.ShowSettingsPanel();
    }

    public void OnClikCloseButton()
    {
        GameManager.Instance.Unpause();
    }

    public void OnClikResumeButton()
    {
        GameManager.Instance.Unpause();
    }

    /// <summary>
    /// Make sure we can go back to gameplay, on android.
    /// </summary>
    private void Update()
    {
        // The back key only unpauses when this panel is the topmost popup, so a popup opened above
        // it is not skipped.
        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.PanelMngr.IsLastOpenedPopup(gameObject))
            GameManager.Instance.Unpause();
    }
}
