/*
 * Handles the leaderboard, rating and sharing actions. The leaderboard and rating calls go to
 * PublishingService only when InternetChecker reports a connection; otherwise they show the
 * no-internet warning panel. Share starts a coroutine that writes a PNG screenshot to persistent
 * storage and hands its path to NativeShare.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SocialManager : MonoBehaviour
{

    /// <summary>
    /// Reused on every share, so each share overwrites the previous screenshot file.
    /// </summary>
    private const string screenshotFileName = "Up9.png";

    public void ShowLeaderboard()
    {
        if (InternetChecker.Status())
        {
            PublishingService.Instance.ShowLeaderboard();
        }
        else
        {
            GameManager.Instance.PanelMngr.ShowWarningPanel(WarningTypes.NoInternet);
        }
    }

    public void Rate()
    {
        if (InternetChecker.Status())
        {
            PublishingService.Instance.ShowRateUs();
        }
        else
        {
            GameManager.Instance.PanelMngr.ShowWarningPanel(WarningTypes.NoInternet);
        }
    }

    public void Share()
    {
        // A coroutine is needed because capturing must wait for WaitForEndOfFrame.
        StartCoroutine(ShareImageAndText());
    }

    private IEnumerator ShareImageAndText()
    {
        // Any old screenshot is deleted before the new capture.
        string screenshotPath = Path.Combine(Application.persistentDataPath, screenshotFileName);
        if (File.Exists(screenshotPath))
        {
            File.Delete(screenshotPath);
        }

        // ReadPixels copies from the current render target. Waiting until the frame has finished
        // rendering makes the capture include the full rendered screen.
        yield return new WaitForEndOfFrame();
        // RGB24 drops alpha and false disables mipmaps, matching a flat screenshot.
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        File.WriteAllBytes(screenshotPath, screenTexture.EncodeToPNG());
        // The texture is destroyed right after encoding, so each share frees its screen-sized
        // texture.
        Destroy(screenTexture);

        string shareText = "Beat my score! #Up9";

        // The message includes a store address built from Application.identifier, so it matches
        // the running app's package.
        NativeShare.Share("Beat my score! #Up9 https://play.google.com/store/apps/details?id=" + Application.identifier,
            screenshotPath, shareText, "", "text/html", false, "Select sharing app");
    }
}
