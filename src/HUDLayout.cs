/*
 * Places the HUD header and footer each time this is enabled. It picks y values by whether ads are
 * on and by the screen type CameraSizeControl reports. Only y changes; x keeps its current value.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDLayout : MonoBehaviour
{
    public RectTransform header;
    public RectTransform footer;
    
    void OnEnable()
    {
        Vector2 headerPos = header.anchoredPosition;
        Vector2 footerPos = footer.anchoredPosition;
        if (PublishingService.Instance.AreAdsEnabled())
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                headerPos.y = 940;
                footerPos.y = 510;
            }
            else if (CameraSizeControl.IsLongScreen())
            {
                headerPos.y = 940;
            }
            else
            {
                // On ordinary screens the header keeps its existing y and only the footer is set.
                footerPos.y = 414;
            }
        }
        else
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                headerPos.y = 940;
                footerPos.y = 380;
            }
            else if (CameraSizeControl.IsLongScreen())
            {
                headerPos.y = 940;
                footerPos.y = 380;
            }
            else
            {
                footerPos.y = 320;
            }
        }
        // The edited copies must be written back, because anchoredPosition hands out a Vector2
        // value.
        header.anchoredPosition = headerPos;
        footer.anchoredPosition = footerPos;

    }

}
