/*
 * Each time the object is enabled, sets its world y from whether ads are on and the screen shape
 * reported by CameraSizeControl, keeping x and z; other screens get the same y either way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale;

public class RotatorLayout : MonoBehaviour {
    private void OnEnable()
    {
        Vector3 pos = transform.position;
        if (PublishingService.Instance.AreAdsEnabled())
        {
            if (CameraSizeControl.IsIPhoneX())
                pos.y = -1.7f;
            else if (CameraSizeControl.IsLongScreen())
                pos.y = -2f;
            else
                pos.y = -1.59f;
        }
        else
        {
            if (CameraSizeControl.IsIPhoneX())
                pos.y = -1.9f;
            else if (CameraSizeControl.IsLongScreen())
                pos.y = -1.8f;
            else
                pos.y = -1.59f;
        }
        transform.position = pos;
    }
}
