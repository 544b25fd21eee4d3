/*
 * Sets up the main camera once, in Awake. On tall screens the orthographic size becomes 6 and the
 * camera's y becomes 1.8. When ads are disabled the size then shrinks by 0.4 and the camera moves
 * up by 0.2, on top of any tall-screen values.
 */
using UnityEngine;

public class CameraSizeControl : MonoBehaviour
{
    void Awake()
    {
        if (IsLongScreen())
        {
            Camera.main.orthographicSize = 6f;

            var position = Camera.main.transform.position;
            position.y = 1.8f;
            Camera.main.transform.position = position;
        }

        if (!PublishingService.Instance.AreAdsEnabled())
        {
            Camera.main.orthographicSize -= 0.4f;
            var position = Camera.main.transform.position;
            position.y += 0.2f;
            Camera.main.transform.position = position;
        }
    }

    public static bool IsLongScreen()
    {
        // Multiplying by 1.0f makes this a float division. For example, 1080x2340 gives about
        // 2.17, which counts as long, while 1080x1920 gives about 1.78, which does not.
        var ratio = Screen.height / (1.0f * Screen.width);
        return ratio > 1.8f;
    }

    public static bool IsIPhoneX()
    {
        return Screen.width == 1125 && Screen.height == 2436;
    }
}
