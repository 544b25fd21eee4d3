/*
 * Data for one shadow hex: its hex number and a placed flag, with no behaviour of its own.
 */
using UnityEngine;

public class HexShadow : MonoBehaviour
{
    public int hexNumber;

    private bool isPlaced;

    #region Getter Setter

    public bool IsPlaced
    {
        get
        {
            return isPlaced;
        }

        set
        {
            isPlaced = value;
        }
    }
    #endregion
}
