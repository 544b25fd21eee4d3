/*
 * Tracks progress toward the surprise box. Progress is the score gained since the last claimed
 * box, out of 500 points. Refresh turns that progress into a fill height, moves the mask and
 * active image to match, and triggers the Shake animation when the box is full. ClickSurpriseBox
 * opens the panel only when the box is full. SucceedSurpriseBox resets the baseline to the current
 * score.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurpriseBoxController : MonoBehaviour
{
    public GameObject surpriseBoxPanel;
    public RectTransform mask;
    public RectTransform surpriseBoxActive;
    public Animator animator;

    private float boxFillScore = 500;
    /// <summary>
    /// Score at the last claimed box, which is the baseline for progress. It starts at 0.
    /// </summary>
    private int surpriseBoxScore;

    private const float maxPositionY = 140f;
    // Use this for initialization
    void Start()
    {
        surpriseBoxScore = 0;

    }

    public void ClickSurpriseBox()
    {
        // At least 500 points must have been gained since the baseline, e.g. a score of 1600 with
        // a baseline of 1000.
        if ((GameManager.Instance.ScoreMngr.Score - surpriseBoxScore) >= boxFillScore)
        {
            surpriseBoxPanel.SetActive(true);
        }
    }

    public void SucceedSurpriseBox(int score)
    {
        surpriseBoxScore = score;
        Refresh(score);
    }

    public void Refresh(int score)
    {
        // The percent is rounded down to tens. With a baseline of 1000 and a score of 1234, the
        // percent is 46.8, which becomes 46, then 40, then 0.4 × 140 = 56.
        float positionY = (int)GetFillPercent(score) / 10 * 10 / 100f * maxPositionY;
        // The mask rises from -140 toward 0 while the active image drops from 140 toward 0 by the
        // same amount.
        mask.anchoredPosition = new Vector3(mask.anchoredPosition.x, -maxPositionY + positionY);
        surpriseBoxActive.anchoredPosition = new Vector3(surpriseBoxActive.anchoredPosition.x, (maxPositionY - positionY));

        // Only a 100% fill gives a positionY of 140.
        if (positionY >= maxPositionY)
        {
            animator.SetTrigger("Shake");
        }
        else
        {
            animator.SetTrigger("Stop");
        }
    }

    public float GetFillPercent(int score)
    {
        // The gain is capped at 500, and modulo 501 leaves any value up to 500 unchanged. For
        // example, a gain of 700 becomes 500, which is 100%. A score below the baseline gives a
        // negative percent.
        return (((score - surpriseBoxScore) > boxFillScore) ? boxFillScore : (score - surpriseBoxScore)) % (boxFillScore + 1) / boxFillScore * 100f;
    }
}
