/*
 * Counts merges and, from the third merge on, raises the combo number and spawns a combo label at
 * the merged hex's screen position. Reset clears both counters.
 */
using UnityEngine;

public class ComboMananger : MonoBehaviour
{
    public const int ComboScore = 10;

    public const int ComboMergeCount = 3;

    int mergeCount;

    public int ComboNumber { get; set; }

    public GameObject comboPrefab;

    public void Reset()
    {
        this.mergeCount = 0;
        this.ComboNumber = 0;
    }

    public bool MakeCombo(Vector3 hexPosition)
    {
        this.mergeCount++;

        // mergeCount only goes up here, so after Reset the first two merges return false. Merges
        // 3, 4 and 5 then return true with combo numbers 1, 2 and 3.
        if (mergeCount >= ComboMergeCount)
        {
            this.ComboNumber++;
            var combo = Instantiate(comboPrefab);
            combo.transform.SetParent(this.transform);
            combo.GetComponent<ComboControl>().SetComboNumber(this.ComboNumber);
            combo.transform.localScale = Vector3.one;
            (combo.GetComponent<RectTransform>()).position = Camera.main.WorldToScreenPoint(hexPosition);
            return true;
        }

        return false;
    }
}
