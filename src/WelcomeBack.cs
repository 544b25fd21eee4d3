/*
 * Handles the welcome-back dialog's resume and replay buttons, with Escape acting as resume.
 */
using UnityEngine;

public class WelcomeBack : MonoBehaviour
{
	public void OnClickResumeButton()
	{
        // Setting MusicPause true then false leaves it false, so the music ends up unpaused.
        GameManager.Instance.SoundMngr.MusicPause = true;
        GameManager.Instance.SoundMngr.MusicPause = false;
        GameManager.Instance.PanelMngr.CloseWelcomeBack();
	}

	public void OnClickReplayButton()
	{
        GameManager.Instance.SoundMngr.MusicPause = true;
        GameManager.Instance.SoundMngr.MusicPause = false;
        // Replay abandons the current mission before retrying, then clears any pending revive
        // request.
        GameManager.Instance.MissionAbandon();
        GameManager.Instance.Retry(false);
        GameManager.Instance.IsReviveRequested = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickResumeButton();
        }
    }
}
