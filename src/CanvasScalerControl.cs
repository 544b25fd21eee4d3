/*
 * On long screens, sets this object's CanvasScaler to scale by width alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerControl : MonoBehaviour {
    void Awake () {
        if (CameraSizeControl.IsLongScreen()) {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
    }
}
