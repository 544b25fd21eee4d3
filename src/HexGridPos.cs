/*
 * Grid coordinate used by HexGridManager, carrying flag and distance as scratch fields for the
 * merge pass.
 */
using UnityEngine;

public class HexGridPos {

    public int x;
    public int y;

    public int flag;
    public int distance;

    public HexGridPos(int x, int y)
    {
        this.x = x;
        this.y = y;
        this.flag = 0;
        this.distance = 0;
    }

    /// <summary>
    /// Compares coordinates only; flag and distance are ignored.
    /// </summary>
    public bool Equals(HexGridPos hgp)
    {
        if (hgp == null) return false;
        return x == hgp.x && y == hgp.y;
    }
    public bool Equals(int x, int y)
    {
        return this.x == x && this.y == y;
    }

    /// <summary>
    /// True when inside the board and the cell holds a Transform.
    /// </summary>
    public bool IsValue(HexGridManager hexGridManager)
    {
        if (this.IsInGridRange() && hexGridManager.hexGrid[this.x, this.y])
        {
            return true;
        }
        return false;
    }

    bool IsInGridRange()
    {
        if (x >= 0 && x < HexGridManager.column && y >= 0 && y < HexGridManager.row)
        { 
            return true;
        }
        return false;
    }
}
