/*
 * Moves an object from where it stands to a target in about 0.66 seconds with smoothstep easing.
 * When it arrives, it runs a callback once and destroys the object a quarter second later. Nothing
 * moves until StartAnim sets the start time and target.
 */
using UnityEngine;

public class CoinAnimControl : MonoBehaviour
{
    Vector3 startPos, targetPos;
    bool isStart;

    float startTime, duration = 0.66f;

    System.Action callBack;

    public void StartAnim(Vector3 targetPos, System.Action callBack)
    {
        this.startPos = transform.position;
        this.targetPos = targetPos;
        this.callBack = callBack;
        this.startTime = Time.time;
        this.isStart = true;
    }

    void Update()
    {
        if(isStart)
        {
            float fracComplete = (Time.time - startTime) / duration;
            this.transform.position = Vector3.Lerp(this.startPos, this.targetPos, Mathf.SmoothStep(0f, 1f, fracComplete));
            // Arrival is measured by 2D distance under 0.1, not by fracComplete reaching 1.
            // Because Lerp clamps its parameter, the object settles on the target and this test
            // ends the run.
            if (Vector2.Distance(transform.position, targetPos) < 0.1f)
            {
                this.isStart = false;
                this.callBack();
                Destroy(this.gameObject, 0.25f);
            }
        }
    }
}
