/*
 * Animates one draggable group of hexes and works out where they land in HexGridManager's shared
 * hexGrid. Update runs a small state machine on Action. Rotate turns the group and counter-rotates
 * each hex. ToDefault slides it back to rest. ToTarget slides it to a snapped target and picks a
 * cell for each hex. Up raises the hexes into those cells, writes them into the grid and hands off
 * to StartDeleteHexs. HexGroupControl sets the positions, rotations and Action, and uses the
 * validity helpers while dragging.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexGroup : MonoBehaviour
{
    /// <summary>
    /// Container whose direct children are the hexes; child 0 of each hex holds the SpriteRenderer
    /// that ChangeSortingOrder edits.
    /// </summary>
    public GameObject hexs;
    /// <summary>
    /// Hexes sorted by world y, highest first; rebuilt in Start and after every rotation.
    /// </summary>
    public List<Transform> orderedChildren = new List<Transform>();

    private ConnectionManager connectionManager;
    private HexGridManager hexGridManager;

    private Vector3 defaultPos;
    private Vector3 currentPos;
    private Vector3 targetPos;

    private Quaternion currentRotation;
    private Quaternion targetRotation;
    private Quaternion childCurrentRotation;
    private Quaternion childTargetRotation;
    
    /// <summary>
    /// Progress of the current animation, from 0 toward 1.
    /// </summary>
    private float t;
    public enum Actions {
        None,
        Rotate,
        Up,
        ToDefault,
        ToTarget
    }

    private Actions action;

    #region Getter Setter
    public Vector3 DefaultPos
    {
        get
        {
            return defaultPos;
        }

        set
        {
            defaultPos = value;
        }
    }

    public Vector3 CurrentPos
    {
        get
        {
            return currentPos;
        }

        set
        {
            currentPos = value;
        }
    }

    public Vector3 TargetPos
    {
        get
        {
            return targetPos;
        }

        set
        {
            targetPos = value;
        }
    }

    public Quaternion CurrentRotation
    {
        get
        {
            return currentRotation;
        }

        set
        {
            currentRotation = value;
        }
    }

    public Quaternion TargetRotation
    {
        get
        {
            return targetRotation;
        }

        set
        {
            targetRotation = value;
        }
    }

    public Quaternion ChildCurrentRotation
    {
        get
        {
            return childCurrentRotation;
        }

        set
        {
            childCurrentRotation = value;
        }
    }

    public Quaternion ChildTargetRotation
    {
        get
        {
            return childTargetRotation;
        }

        set
        {
            childTargetRotation = value;
        }
    }

    public Actions Action
    {
        get
        {
            return action;
        }

        // Assigning through the property restarts t. Update switches state by writing the field
        // directly, so t is left alone.
        set
        {
            t = 0;
            action = value;
        }
    }

    #endregion

    void Start()
    {
        hexGridManager = GameObject.Find("HexGridManager").GetComponent<HexGridManager>();
        defaultPos = hexGridManager.rotator.transform.position;
        OrderChildrenByY();
    }

    /// <summary>
    /// Insertion sort on descending y that keeps ties in child order. Example: child ys 1, 3, 2
    /// give 3, 2, 1.
    /// </summary>
    void OrderChildrenByY()
    {
        orderedChildren.Clear();
        foreach (Transform child in hexs.transform)
        {
            bool added = false;
            for (int i = 0; i < orderedChildren.Count; i++)
            {
                if (child.position.y > orderedChildren[i].position.y)
                {
                    orderedChildren.Insert(i, child);
                    added = true;
                    break;
                }
            }
            if (!added)
            {
                orderedChildren.Add(child);
            }
        }
    }

    public void ChangeSortingOrder(int orderNumber)
    {
        foreach (Transform child in hexs.transform)
            child.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = orderNumber;
    }

    void Update()
    {
        if (action == Actions.ToTarget)
        {
            // Counted per frame, not per second, so the slide takes ten frames.
            t += 0.1f;
            transform.position = Vector3.Lerp(currentPos, targetPos, t);
            if (t >= 1)
            {
                for (int i = 0; i < orderedChildren.Count; i++)
                {
                    // Counts the higher hexes in the same column (x within 0.1), so stacked hexes
                    // get cells two rows apart instead of the same cell.
                    int topHexCount = 0;
                    for (int j = 0; j < i; j++)
                    {
                        if (Mathf.Abs(orderedChildren[i].position.x - orderedChildren[j].position.x) < 0.1f)
                        {
                            topHexCount++;
                        }
                    }
                    orderedChildren[i].GetComponent<Hex>().targetPos = GetAvailablePos(orderedChildren[i].position, topHexCount);
                }
                action = Actions.Up;
            }
        }
        else if (action == Actions.ToDefault)
        {
            t += 0.1f;
            transform.position = Vector3.Lerp(currentPos, defaultPos, t);
            if (t >= 1)
            {
                action = Actions.None;
            }
        }
        else if (action == Actions.Rotate)
        {
            // Time-based: at 20 per second a full turn takes 0.05 s.
            t += 20 * Time.deltaTime;
            transform.rotation = Quaternion.Slerp(currentRotation, targetRotation, t);
            foreach (Transform child in hexs.transform)
                child.localRotation = Quaternion.Slerp(childCurrentRotation, childTargetRotation, t);
            if (t >= 1)
            {
                OrderChildrenByY();
                action = Actions.None;
            }
        }
        else if (action == Actions.Up)
        {
            int count = 0;
            foreach (Transform child in orderedChildren)
            {
                // Each hex rises 30 units per second and snaps once it passes its target y.
                // Arrived hexes are nudged and snapped again every frame, so count is the number
                // sitting at their targets this frame.
                child.position += Vector3.up * 30f * Time.deltaTime;
                if (child.position.y > child.GetComponent<Hex>().targetPos.y)
                {
                    child.position = child.GetComponent<Hex>().targetPos;
                    count++;
                }
            }
            // Once every hex has arrived, the group is committed to the grid and both this
            // component and HexGroupControl are turned off, so the group stops reacting.
            if (count >= hexs.transform.childCount)
            {
                UpdateHexGridPosition();
                GetComponent<AudioSource>().Play();
                ChangeSortingOrder(0);
                hexGridManager.StartDeleteHexs();
                enabled = false;
                GetComponent<HexGroupControl>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Starts at the column's start row and moves two indices lower past each occupied cell, then
    /// two more per hex stacked above. Example: start 10, cells 10 and 8 taken, topHexCount 1: the
    /// loop stops at 6 and the result is 4.
    /// </summary>
    Vector3 GetAvailablePos(Vector3 pos, int topHexCount)
    {
        HexGridPos hexGridPos = hexGridManager.GetHexGridPosition(pos);
        int startRow = 0;
        startRow = hexGridManager.GetStartRowByColumn(hexGridPos.x);
        while (startRow >= 0 && hexGridManager.hexGrid[hexGridPos.x, startRow] != null)
            startRow -= 2;
        hexGridPos.y = startRow - topHexCount * 2;
        return hexGridManager.GetPosition(hexGridPos);
    }

    void UpdateHexGridPosition()
    {
        // Clears this group's old cells first, so a hex snapped to a new cell is not also left
        // recorded at its old one.
        for (int i = 0; i < HexGridManager.row; i++)
            for (int j = 0; j < HexGridManager.column; j++)
                if (hexGridManager.hexGrid[j, i] != null && hexGridManager.hexGrid[j, i].parent == hexs.transform)
                    hexGridManager.hexGrid[j, i] = null;

        foreach (Transform child in hexs.transform)
        {
            HexGridPos hexGridPos = hexGridManager.GetHexGridPosition(child.position);
            child.position = hexGridManager.GetPosition(hexGridPos);
            hexGridManager.hexGrid[hexGridPos.x, hexGridPos.y] = child;
        }
    }

    /// <summary>
    /// Rounds to the nearest column and half-row. Cells exist only where x and y differ in parity,
    /// so when they match, y moves one half-row toward the unrounded value. Example: x = 2 and 2.3
    /// half-rows round to y = 2; same parity, so y becomes 3.
    /// </summary>
    public HexGridPos GetNearestHexGridPosition(Vector2 v)
    {
        int x = Mathf.RoundToInt(v.x / HexGridManager.xStep);
        float ny = v.y / HexGridManager.yStepHalf;
        int y = Mathf.RoundToInt(v.y / HexGridManager.yStepHalf);
        if ((x % 2 == 0 && y % 2 == 0) ||
            (x % 2 != 0 && y % 2 != 0))
        {
            y = ny > y ? y + 1 : y - 1;
        }
        return new HexGridPos(x, y);
    }

    /// <summary>
    /// True when the cell is inside the grid and empty, and no hex earlier in orderedChildren lies
    /// within 0.1. Reaching the hex itself ends the check with true.
    /// </summary>
    bool IsValidHexGridPos(Transform hex)
    {
        HexGridPos hexGridPos = hexGridManager.GetHexGridPosition(hex.position);
        if (!hexGridManager.InsideHexGrid(hexGridPos))
        {
            return false;
        }

        if (hexGridManager.hexGrid[hexGridPos.x, hexGridPos.y] != null)
        {
            return false;
        }
        foreach (Transform child in orderedChildren)
        {
            if (hex.Equals(child))
            {
                return true;
            }
            if (Vector3.Distance(hex.position, child.position) < 0.1f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Nearest cell of the first hex, lifted by GetDistY, converted back to world units at z 0.
    /// </summary>
    public Vector3 GetNearestTargetPos()
    {
        HexGridPos hexGridPos = GetNearestHexGridPosition(hexs.transform.GetChild(0).position);
        hexGridPos.y += GetDistY();
        return new Vector3(hexGridPos.x * HexGridManager.xStep, hexGridPos.y * HexGridManager.yStepHalf, 0);
    }

    /// <summary>
    /// Every hex must be inside the grid, on a cell that is empty or holds one of this group's own
    /// hexes.
    /// </summary>
    bool IsValidHexGridPosByGroup()
    {
        foreach (Transform child in hexs.transform)
        {
            HexGridPos hexGridPos = hexGridManager.GetHexGridPosition(child.position);

            if (!hexGridManager.InsideHexGrid(hexGridPos))
            {
                return false;
            }
            
            if (hexGridManager.hexGrid[hexGridPos.x, hexGridPos.y] != null && hexGridManager.hexGrid[hexGridPos.x, hexGridPos.y].parent != hexs.transform)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Lowest usable row: 0 for odd columns and 1 for even ones, matching the parity rule.
    /// </summary>
    public int GetMinYByX(int x)
    {
        return x % 2 != 0 ? 0 : 1;
    }

    /// <summary>
    /// Reads the lowest hex, which is the last in orderedChildren, so the list must not be empty.
    /// Returns how many half-rows the group must rise for it to reach its column's minimum, else 0.
    /// Example: nearest cell (2, -1) has minimum 1, so the result is 2.
    /// </summary>
    public int GetDistY()
    {
        HexGridPos hexGridPos = GetNearestHexGridPosition(orderedChildren[orderedChildren.Count - 1].position);
        int minY = GetMinYByX(hexGridPos.x);
        int distY = 0;
        if (hexGridPos.y < minY)
        {
            distY = minY - hexGridPos.y;
        }
        return distY;
    }

    /// <summary>
    /// Applies the same distY shift that GetNearestTargetPos uses, so the drop that is checked is
    /// the drop that is made.
    /// </summary>
    public bool IsValidNearestHexGridPosByGroup()
    {
        int distY = GetDistY();
        for (int i = orderedChildren.Count - 1; i >= 0; i--)
        {
            HexGridPos nearestHexGridpos = GetNearestHexGridPosition(orderedChildren[i].position);
            if (!hexGridManager.InsideHexGridByX(nearestHexGridpos))
                return false;

            nearestHexGridpos.y += distY;
            if ((hexGridManager.hexGrid[nearestHexGridpos.x, nearestHexGridpos.y] != null && hexGridManager.hexGrid[nearestHexGridpos.x, nearestHexGridpos.y].parent != hexs.transform))
                return false;
        }
        return true;
    }

}
