/*
 * Turns a press on the waiting hex group into either a rotation or a drag and drop onto the grid.
 * A press within 0.8 of the group's resting spot grabs it. Releasing without moving more than 0.1
 * rotates it 60 degrees through HexGroup. Moving drags it within bounds worked out from its hexes
 * and the grid, with shadows previewing a valid drop. On release, a valid drop sets HexGroup to
 * ToTarget and disables this control; otherwise the group slides back to rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexGroupControl : MonoBehaviour
{
    public ShadowsController shadowsController;
    public AudioClip rotateSound;

    private HexGroup hexGroup;

    private Vector2 touchStartPosition;
    private Vector2 touchPosition;

    private bool isGrabed;
    private bool isRotate;

    private float minX;
    private float maxX;
    private float maxY;
    /// <summary>
    /// Vertical gap kept between finger and group so the group sits above the finger; measured on
    /// each grab.
    /// </summary>
    private float spaceY;
    /// <summary>
    /// A release places the group only when its y is above this.
    /// </summary>
    private float targetY = -0.4f;

    /// <summary>
    /// Pull zone: within 1.4 of touchTargetX and below touchTargetY. Holding there shrinks the
    /// finger gap.
    /// </summary>
    private float touchTargetY = -1.4f;
    private float touchTargetX = 1.9035f;

    private HexGridManager hexGridManager;
    private bool isPull;
    /// <summary>
    /// Amount taken off spaceY, kept between 0 and spaceY.
    /// </summary>
    private float touchDistY;

    #region Getter Setter
    public Vector2 TouchPosition
    {
        get
        {
            return touchPosition;
        }
    }

    public bool IsGrabed
    {
        get
        {
            return isGrabed;
        }
    }
    #endregion

    private const float maxHexY = 5.5575f;

    void Awake()
    {
        hexGridManager = GameObject.Find("HexGridManager").GetComponent<HexGridManager>();
        hexGroup = GetComponent<HexGroup>();
    }

    /// <summary>
    /// A rotation already running is extended 60 degrees past its target, not from its current
    /// angle, so quick taps add up. Hexes turn +60 locally against the group's -60, so each keeps
    /// its world orientation. Setting Action last restarts t.
    /// </summary>
    public void Rotate()
    {
        transform.position = hexGroup.DefaultPos;
        hexGroup.CurrentRotation = transform.rotation;
        hexGroup.ChildCurrentRotation = hexGroup.hexs.transform.GetChild(0).localRotation;
        if (hexGroup.Action == HexGroup.Actions.Rotate)
        {
            hexGroup.TargetRotation = hexGroup.TargetRotation * Quaternion.Euler(0, 0, -60);
            hexGroup.ChildTargetRotation = hexGroup.ChildTargetRotation * Quaternion.Euler(0, 0, 60);
        }
        else
        {
            hexGroup.TargetRotation = transform.rotation * Quaternion.Euler(0, 0, -60);
            hexGroup.ChildTargetRotation = hexGroup.hexs.transform.GetChild(0).localRotation * Quaternion.Euler(0, 0, 60);
        }
        hexGroup.Action = HexGroup.Actions.Rotate;
        GetComponent<AudioSource>().PlayOneShot(rotateSound);
    }

    void Update()
    {
        if (!GameManager.Instance.IsPlay())
            return;

        // Presses are ignored while the group is sliding to a target, rising or going back to
        // rest.
        if (Input.GetMouseButtonDown(0) && (hexGroup.Action == HexGroup.Actions.None || hexGroup.Action == HexGroup.Actions.Rotate))
        {
            touchStartPosition = touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Vector2.Distance(hexGroup.DefaultPos, touchPosition) <= 0.8f)
            {
                spaceY = GetSpaceY();
                isGrabed = true;
                // Starts as a tap; only a move beyond 0.1 turns it into a drag.
                isRotate = true;
            }
        }
        else if (Input.GetMouseButtonUp(0) && isGrabed)
        {            
            shadowsController.DisableShadows();
            isGrabed = false;
            // Start point for the ToTarget or ToDefault slide.
            hexGroup.CurrentPos = transform.position;
            if (isRotate)
            {
                Rotate();
            }
            else
            {

                if (hexGroup.IsValidNearestHexGridPosByGroup() && transform.position.y > targetY)
                {
                    hexGroup.TargetPos = hexGroup.GetNearestTargetPos();
                    hexGroup.Action = HexGroup.Actions.ToTarget;
                    hexGridManager.Spawnable = true;
                    // The group now animates in by itself, so this control switches off.
                    enabled = false;
                    hexGridManager.UpdateBackHexGrid(hexGridManager.hexGrid, gameObject);
                }
                else
                {
                    hexGroup.Action = HexGroup.Actions.ToDefault;
                }
            }
        }
        else if (Input.GetMouseButton(0) && isGrabed)
        {
            touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (Mathf.Abs(touchPosition.x - touchTargetX) < 1.4f && touchPosition.y < touchTargetY)
            {
                isPull = true;
            }
            else
            {
                isPull = false;
            }

            if (isPull)
            {
                // Counted per frame: the gap closes by 0.1 in the zone and reopens by 0.2 outside
                // it, then is clamped.
                touchDistY += 0.1f;
            }
            else
            {
                touchDistY -= 0.2f;
            }

            touchDistY = Mathf.Clamp(touchDistY, 0, spaceY);

            if (Vector2.Distance(touchStartPosition, touchPosition) > 0.1f)
            {
                hexGroup.ChangeSortingOrder(1);
                isRotate = false;
            }

            if (!isRotate && isGrabed)
            {
                minX = GetMinX();
                maxX = GetMaxX();
                maxY = GetMaxY();
                // x is clamped between the hex-based limits. y follows the finger plus the gap,
                // but never above the highest reachable row.
                transform.position = new Vector2(Mathf.Clamp(touchPosition.x, minX, maxX), Mathf.Min(touchPosition.y + spaceY - touchDistY, maxY));
                if (hexGroup.IsValidNearestHexGridPosByGroup() && transform.position.y > targetY)
                {
                    shadowsController.PlaceShadows();
                }
                else
                {
                    shadowsController.DisableShadows();
                }
            }
        }
    }

    /// <summary>
    /// Distance from the hex container down to its lowest hex, plus 1. Example: container at y 0
    /// and lowest hex at -1.2 give 2.2.
    /// </summary>
    float GetSpaceY()
    {
        float lowestY = hexGroup.hexs.transform.position.y;
        foreach (Transform child in hexGroup.hexs.transform)
        {
            if (lowestY > child.position.y)
            {
                lowestY = child.position.y;
            }
        }
        return Mathf.Abs(hexGroup.hexs.transform.position.y - lowestY) + 1;
    }

    /// <summary>
    /// Offset of the leftmost hex from the container, used as the group's minimum x.
    /// </summary>
    float GetMinX()
    {
        float leftmostX = hexGroup.hexs.transform.position.x;
        foreach (Transform child in hexGroup.hexs.transform)
        {
            if (leftmostX > child.position.x)
            {
                leftmostX = child.position.x;
            }
        }
        return Mathf.Abs(hexGroup.hexs.transform.position.x - leftmostX);
    }

    /// <summary>
    /// The fixed right limit 3.85038, less the rightmost hex's offset from the container.
    /// </summary>
    float GetMaxX()
    {
        float rightmostX = hexGroup.hexs.transform.position.x;
        foreach (Transform child in hexGroup.hexs.transform)
        {
            if (rightmostX < child.position.x)
            {
                rightmostX = child.position.x;
            }
        }
        return 3.85038f - Mathf.Abs(rightmostX - hexGroup.hexs.transform.position.x);
    }

    /// <summary>
    /// Returns row minus the first row index that holds any hex, or 0 for an empty grid. Example:
    /// with 20 rows and the first hex at index 3, it returns 17.
    /// </summary>
    public float GetFilledRowCount()
    {
        for (int i = 0; i < HexGridManager.row; i++)
        {
            for (int j = 0; j < HexGridManager.column; j++)
            {
                if (hexGridManager.hexGrid[j, i] != null)
                {
                    return HexGridManager.row - i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// For each distinct column under the group, takes the column's start row, or two below its
    /// lowest occupied cell. It adds that hex's drop below the container and keeps the smallest
    /// total height. The result turns that row into world y, one yStepHalf per row under maxHexY,
    /// plus the offset, so the hex and not the container stops there.
    /// </summary>
    float GetMaxY()
    {
        float row = 15;
        float yDist = 0;
        List<int> defaultXs = new List<int>();
        for (int i = 0; i < hexGroup.orderedChildren.Count; i++)
        {
            int x = Mathf.RoundToInt(hexGroup.orderedChildren[i].position.x / HexGridManager.xStep);
            if (!defaultXs.Contains(x))
            {
                defaultXs.Add(x);
                int defaultRow = hexGridManager.GetStartRowByColumn(x);
                for (int j = 0; j < HexGridManager.row; j++)
                {
                    if (hexGridManager.hexGrid[x, j] != null)
                    {
                        defaultRow = j - 2;
                        break;
                    }
                }

                float dist = hexGroup.hexs.transform.position.y - hexGroup.orderedChildren[i].position.y;
                if (row * HexGridManager.yStepHalf + yDist > defaultRow * HexGridManager.yStepHalf + dist)
                {
                    row = defaultRow;
                    yDist = hexGroup.hexs.transform.position.y - hexGroup.orderedChildren[i].position.y;
                }
            }
        }
        return maxHexY - (HexGridManager.row - row - 1) * HexGridManager.yStepHalf + yDist;
    }
}
