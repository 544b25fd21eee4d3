/*
 * Pulses the sprite's alpha by 0.04 per frame, starting at -0.6, rising until it passes 0.7 and
 * falling until it drops under -1.5, so its speed follows the frame rate.
 */
using UnityEngine;

public class HammerXController : MonoBehaviour {

    Color color;
    float alpha = 0f;
    bool isUp = true;

    void Start () {
        alpha = -0.6f;
        color = GetComponent<SpriteRenderer>().color;
	}

    void Update()
    {
        if (isUp)
            alpha += 0.04f;
        else
            alpha -= 0.04f;
        if(alpha>0.7f)
            isUp = false;
        if (alpha < -1.5f)
            isUp = true;
        color = new Color(color.r, color.g, color.b, alpha);
        GetComponent<SpriteRenderer>().color = color;
    }

}
