/*
 * Shows a warning dialog for one of two warning kinds and decides what closing it does. Setup
 * stores the kind and sets the icon and text. The close button and the Escape key both go through
 * OnClickCloseButton, which restarts the game after a successful restore and otherwise closes the
 * panel through the panel manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningPanel : MonoBehaviour
{
    public Text warningText;
    public GameObject unhappyIcon;

    private WarningTypes warningType;

    public void Setup(WarningTypes warningType)
    {
        this.warningType = warningType;

        switch (warningType)
        {
            case WarningTypes.NoInternet:
                this.unhappyIcon.SetActive(true);
                this.warningText.text = "No Internet\nConnection";
                break;
            case WarningTypes.RestoredSuccess:
                this.unhappyIcon.SetActive(false);
                this.warningText.text = "Restored\nSuccessfully";
                break;
            // Any other warning type leaves the icon and text as they were.
            default:
                break;
        }
    }

    public void OnClickCloseButton()
    {
        if (this.warningType == WarningTypes.RestoredSuccess)
        {
            GameManager.Instance.Restart();
        }
        else
        {
            GameManager.Instance.PanelMngr.CloseWarningPanel();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickCloseButton();
        }
    }
}
