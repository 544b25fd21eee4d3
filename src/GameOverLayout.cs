/*
 * Sets the height of the game-over bottom button row whenever the object is enabled, choosing one
 * of four fixed anchored y values from the ads setting and the iPhone X check.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class GameOverLayout : MonoBehaviour
{
    public RectTransform bottomButtons;


    void OnEnable()
    {
        // The x coordinate is kept from the current anchored position; only y is replaced.
        Vector2 bottomButtonsPos = bottomButtons.anchoredPosition;
        if (PublishingService.Instance.AreAdsEnabled())
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                bottomButtonsPos.y = 380;
            }
            else
            {
                bottomButtonsPos.y = 300;
            }
        }
        else
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                bottomButtonsPos.y = 360;
            }
            else
            {
                bottomButtonsPos.y = 240;
            }
        }
            bottomButtons.anchoredPosition = bottomButtonsPos;
    }
}
