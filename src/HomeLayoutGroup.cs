/*
 * Sets the vertical layout's top and bottom padding on enable, by whether ads are on and whether
 * CameraSizeControl reports an iPhone X screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeLayoutGroup : MonoBehaviour
{
    VerticalLayoutGroup vlg;

    void Awake()
    {
        // Cached in Awake, which Unity runs before OnEnable.
        vlg = GetComponent<VerticalLayoutGroup>();
    }

    void OnEnable()
    {
        // With ads on, the bottom padding is larger in both screen cases.
        if (PublishingService.Instance.AreAdsEnabled())
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                vlg.padding.top = 64;
                vlg.padding.bottom = 200;
            }
            else
            {
                vlg.padding.top = 0;
                vlg.padding.bottom = 136;                
            }
        }
        else
        {
            if (CameraSizeControl.IsIPhoneX())
            {
                vlg.padding.top = 64;
                vlg.padding.bottom = 64;
            }
            else
            {
                vlg.padding.top = 0;
                vlg.padding.bottom = 0;                
            }
        }

    }

}
