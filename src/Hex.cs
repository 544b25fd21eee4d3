/*
 * Each hex holds a number from 1 to 9 that picks its child visual, and any number above 9 shows a
 * bomb instead. A new hex with number -1 draws a random number from the HexGridManager's shared
 * list and avoids any number that two siblings already hold. Each visual change appends a new
 * child and, once it has grown in, destroys the older children, so the last child is the current
 * visual. The Start methods move the hex during merges and removal, and both Disappear coroutines
 * end by destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Hex : MonoBehaviour
{
    public AudioClip maxHexSound;

    /// <summary>
    /// -1 marks a hex with no number yet, and Start uses it to choose between drawing a number and
    /// showing one already assigned.
    /// </summary>
    private int hexNumber = -1;
    public int HexNumber
    {
        get
        {
            return hexNumber;
        }

        set
        {
            hexNumber = value;
        }
    }
    public static Vector2 hexScale = new Vector2(0.5f, 0.5f); 
    public bool isChecked = false;
    private HexGridManager hexGridManager;
    /// <summary>
    /// Numbers 1 to 9 index hexPrefabs and hexColorPrefabs at number - 1.
    /// </summary>
    public const int maxHexNumber = 9;
    public Vector3 targetPos;
    public static bool IsMaxHexNumber(int number)
    {
        return number >= maxHexNumber;
    }
    public bool IsHexBomb()
    {
        return hexNumber > maxHexNumber;
    }
    public bool IsMaxHex()
    {
        return hexNumber == maxHexNumber;
    }
    private void Awake()
    {
        hexGridManager = GameObject.Find("HexGridManager").GetComponent<HexGridManager>();
    }

    void Start()
    {
        if(hexNumber == -1)
        {
            SetHexNumber();

        }
        else
        {
            RefreshHex();
        }
    }
    private int GetRandomAvailableHexNumber()
    {
        for(int i = 0; i < hexGridManager.availableHexNumbers.Count; i++)
        {
            // Only the first 9 in the list is considered. With a 1 in 3 chance (integer
            // Random.Range gives 0, 1 or 2), it is removed from the manager's shared list, so
            // later hexes cannot draw it either.
            if(hexGridManager.availableHexNumbers[i] == maxHexNumber)
            {
                if (Random.Range(0, 3) == 0)
                {
                    hexGridManager.availableHexNumbers.RemoveAt(i);
                    break;
                }
                else
                {
                    break;
                }

            }
        }
        return hexGridManager.availableHexNumbers[Random.Range(0, hexGridManager.availableHexNumbers.Count)];
    }
    private void SetHexNumber()
    {
        hexNumber = GetRandomAvailableHexNumber();
        // Redraws until fewer than two other siblings hold the number, so at most two hexes under
        // one parent share it when it is set.
        while (IsHexNumberExist(hexNumber))
        {
            hexNumber = GetRandomAvailableHexNumber();
        }
        RefreshHex();
    }
    private void DestroyHex() // for merging objects
    {
        // The newest visual is appended last, so this removes only the older visuals.
        for (int i = 0; i < transform.childCount - 1; i++) // keeps the last child
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
    private void RefreshHex()
    {
        // spawn the current hexNumber hex
        if (IsHexBomb())
        {
            var hex9Bomb = Instantiate(hexGridManager.hex9Bomb);
            hex9Bomb.transform.SetParent(transform);
            hex9Bomb.transform.localScale = Vector3.zero;
            hex9Bomb.transform.position = Vector3.zero;
            hex9Bomb.transform.localPosition = Vector3.zero;
            StartCoroutine(Appear(hex9Bomb.transform));

        }
        else
        {
            // hexNumber 1 maps to hexPrefabs[0], so 9 uses index 8.
            var hex = Instantiate(hexGridManager.hexPrefabs[hexNumber - 1]);
            hex.transform.SetParent(transform);
            hex.transform.localScale = Vector3.zero;
            hex.transform.position = Vector3.zero;
            hex.transform.localPosition = Vector3.zero;
            StartCoroutine(Appear(hex.transform));
        }
    }
    IEnumerator Appear(Transform hex)
    {
        float t = 0;
        Vector3 startScale = hex.localScale;
        // Sorting order 1 draws the growing visual above the old one until the old one is
        // destroyed.
        hex.GetComponent<SpriteRenderer>().sortingOrder = 1;
        while (t < 1)
        {
            // At 6 per second the growth takes about 1/6 second, and Lerp clamps t at 1, so the
            // final scale is exactly hexScale.
            t += 6f* Time.deltaTime;
            hex.localScale = Vector3.Lerp(startScale, hexScale, t);
            yield return null;
        }
        // Older visuals are removed only after the new one has fully grown, so one visual stays
        // visible throughout.
        DestroyHex();
        hex.GetComponent<SpriteRenderer>().sortingOrder = 0;

    }
    public void IncreaseHexNumber() // Increase in the hex number for when the hex objects merge to increase the number
    {
        hexNumber += 1;
        // Only reaching exactly 9 plays maxHexSound, and any other new number plays the
        // AudioSource's own clip.
        if (IsMaxHex())
        {
            GetComponent<AudioSource>().PlayOneShot(maxHexSound);
        }
        else
            GetComponent<AudioSource>().Play();
        RefreshHex();
    }
    private void RefreshHexColor()
    {
        var hex = Instantiate(hexGridManager.hexColorPrefabs[hexNumber - 1]);
        hex.transform.SetParent(transform);
        hex.transform.localScale = hexScale;
        hex.transform.position = Vector3.zero;
        hex.transform.localPosition = Vector3.zero;

    }
    public void EnableHexColor() // Change base coloe
    {
        RefreshHexColor();
        // The color visual was appended last, so this leaves it as the only visual.
        DestroyHex();
    }
    private bool IsHexNumberExist(int hNumber) // checks the already existing number and eliminates duplicates
    {
        int count = 0;
        foreach(Transform hex in transform.parent)
        {
            if(hex.gameObject != this.gameObject && hex.GetComponent<Hex>().HexNumber == hNumber)
            {
                count++;
            }
        }
        // This hex is excluded from the count, so 2 means two siblings already hold the number.
        return count >= 2;
    }
    public void StartMerge(Vector3 targetPos) // For the case of merge animation
    {
        EnableHexColor();
        StartCoroutine(Merge(targetPos));
    }
    IEnumerator Merge(Vector3 targetPos) // For the case of Merge animation
    {
        float t = 0;
        Vector3 startPosition = transform.position;
        while(t < 1)
        {
            t += 6f * Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, targetPos, t);
            yield return null;
        }
    }
    public void StartDisappear(Vector3 finalPosition)
    {
        DestroyHex();
        EnableHexColor();
        StartCoroutine(Disappear(finalPosition));
    }
    IEnumerator Disappear(Vector3 finalPosition) // For when disappearing 
    {
        float t = 0;
        Vector3 startPosition = transform.position;
        while (t < 1)
        {
            // At 4 per second the hex travels for about a quarter second before it is destroyed.
            // Merge (6), ToTargetPos (20) and Disappear2 (7) take about 1/6, 1/20 and 1/7 second.
            t += 4f * Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, finalPosition, t);
            yield return null;
        }
        Destroy(gameObject);
    }
    public void StartToTargetPos(Vector3 targetPos)
    {
        StartCoroutine(ToTargetPos(targetPos));
    }
    IEnumerator ToTargetPos(Vector3 targetPos) // Moving the hexagons towards the last hexagon position
    {
        float t = 0;
        Vector3 startPosition = transform.position;
        while (t < 1)
        {
            t += 20f * Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, targetPos, t);
            yield return null;
        }
    }
    public void StartDisappear2(Vector3 finalPosition)
    {
        // Unlike StartDisappear, this keeps the current visual rather than swapping in the color
        // one.
        StartCoroutine(Disappear2(finalPosition));
    }
    IEnumerator Disappear2(Vector3 finalPosition)
    {
        float tPos = 0;
        Vector3 startPosition = transform.position;
        while (tPos < 1)
        {
            tPos += 7f * Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, finalPosition, tPos);

            yield return null;
        }
        Destroy(gameObject);
    }
}
