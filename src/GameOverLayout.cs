using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class GameOverLayout : MonoBehaviour
{
    public RectTransform bottomButtons;


    void OnEnable()
    {
        // Only y is changed; buttons sit higher when ads are enabled and higher again on iPhone X
        // screens, while x keeps its scene value.
        Vector2 bottonButtonsPos = bottomButtons.anchoredPosition;
        if (PublishingService.Instance.AreAdsEnabled())
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                bottonButtonsPos.y = 380;
            }
            else
            {
                bottonButtonsPos.y = 300;
            }
        }
        else
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                bottonButtonsPos.y = 360;
            }
            else
            {
                bottonButtonsPos.y = 240;
            }
        }
            bottomButtons.anchoredPosition = bottonButtonsPos;
    }
}
