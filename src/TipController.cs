/*
 * Runs a staged first-play tutorial over the hex grid and saves progress in PlayerPrefs as an
 * integer that only ever rises. Start checks the saved stage. When tip 2 is not yet done, it
 * clears spawned groups, spawns the first prefab and plays a drag hint. Update watches mouse
 * presses: a good drag and release runs IsSuccessTip1, which records stage 1 and calls Tip2. Tip2
 * spawns a locked group that a tap near its default position rotates, which records stage 2.
 * Later, HexGridManager.MergeCount changes time scale and at last calls Finish, which records
 * stage 3 and destroys this object.
 */
using UnityEngine;

public class TipController : MonoBehaviour
{
    public Animator animator;
    public GameObject thumb;
    public GameObject rotateArrowAnimation;

    private HexGridManager hexGridManager;
    private GameObject hexGridManagerObj;
    private ConnectionManager connectionManager;

    private bool isRotate;
    private bool isMatchTextShowed;
    private Canvas canvas;

    private GameObject tip1HexGroup;
    private GameObject tip2HexGroup;

    /// <summary>
    /// PlayerPrefs keys. They are public and static so other classes, such as TrashController
    /// through IsTip2Completed, read the same stored stage.
    /// </summary>
    public static string KeyTipStatus = "TipStatus";
    public static string KeyIsTipIntro = "IsTipIntro";

    private Vector2 touchStartPosition;
    private bool isHold;
    /// <summary>
    /// The values are ordered, and the checks use &gt;=, so a stored 3 also counts tips 1 and 2 as
    /// done.
    /// </summary>
    enum TipStatus
    {
        Tip1Completed = 1,
        Tip2Completed = 2,
        Tip3Completed = 3,
    }

    /// <summary>
    /// Start changes this to "MIDGAME" when the KeyIsTipIntro flag was 1, and it stays "INTRO"
    /// otherwise.
    /// </summary>
    string tutorialType = "INTRO";

    /// <summary>
    /// A status of 0 makes every IsTip...Completed check false. The intro flag of 1 is consumed
    /// once by the next Start.
    /// </summary>
    public static void ResetTip()
    {
        PlayerPrefs.SetInt(TipController.KeyTipStatus, 0);
        PlayerPrefs.SetInt(TipController.KeyIsTipIntro, 1);
    }

    public static bool IsTip1Completed()
    {
        // A missing key reads as 0, so a fresh install counts as no tip done.
        return PlayerPrefs.GetInt(TipController.KeyTipStatus, 0) >= (int)TipController.TipStatus.Tip1Completed;
    }

    public static bool IsTip2Completed()
    {
        return PlayerPrefs.GetInt(TipController.KeyTipStatus, 0) >= (int)TipController.TipStatus.Tip2Completed;
    }

    public static bool IsTipCompleted()
    {
        return PlayerPrefs.GetInt(TipController.KeyTipStatus, 0) >= (int)TipController.TipStatus.Tip3Completed;
    }

    private void ChangeTipStatus(TipController.TipStatus newStatus)
    {
        // Writes only a higher stage. For example, with 2 stored, passing Tip1Completed leaves 2
        // in place.
        if ((int)newStatus > PlayerPrefs.GetInt(TipController.KeyTipStatus, 0))
        {
            PlayerPrefs.SetInt(TipController.KeyTipStatus, (int)newStatus);
        }
    }

    private void Awake()
    {
        // The scene must hold objects with these exact names. Otherwise Find returns null and the
        // GetComponent calls throw.
        hexGridManagerObj = GameObject.Find("HexGridManager");
        connectionManager = GameObject.Find("ConnectionManager")
                .GetComponent<ConnectionManager>();
        hexGridManager = hexGridManagerObj.GetComponent<HexGridManager>();
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
    }

    private void Start()
    {
        // If every tip is done, the object destroys itself at once. Only the positioning line
        // below still runs in that frame.
        if (IsTipCompleted())
        {
            DontDestroyOnloadObject.isMissionTutorial = false;
            Destroy(gameObject);
        }
        else
        {
            if (!IsTip2Completed())
            {
                DontDestroyOnloadObject.isMissionTutorial = true;
                // Clearing the flag here means the next Start uses "INTRO" again unless ResetTip
                // runs first.
                if (PlayerPrefs.GetInt(KeyIsTipIntro, 0) == 1)
                {
                    PlayerPrefs.SetInt(KeyIsTipIntro, 0);
                tutorialType = "MIDGAME";
                }

                Tip1();
            }
            else
            {
                
                // Tip 2 is done but tip 3 is not: no groups are spawned, and only the hint is
                // hidden while MergeCount drives Finish.
                StopAnimator();
            }
        }
        gameObject.GetComponent<RectTransform>().anchoredPosition = GetScreenPosition(rotateArrowAnimation.transform.position, canvas);
    }

    //Method of setting objects to right position according to scaling
    private Vector3 GetScreenPosition(Vector3 worldPosition, Canvas canvas)
    {
        // Turns the world point into screen fractions, then into canvas units centred on zero,
        // plus a fixed 1490 upward. For example, a point at screen centre gives xPos = yPos = 0.5,
        // which returns (0, 1490).
        float canvasWidth = canvas.GetComponent<RectTransform>().sizeDelta.x;
        float canvasHeight = canvas.GetComponent<RectTransform>().sizeDelta.y;

        float xPos = Camera.main.WorldToScreenPoint(worldPosition).x / Screen.width;
        float yPos = Camera.main.WorldToScreenPoint(worldPosition).y / Screen.height;

        return new Vector3(canvasWidth * xPos - (canvasWidth / 2), yPos * canvasHeight - canvasHeight / 2 + 1490f);
    }

    private void Tip1()
    {
        if (tip1HexGroup == null)
        {
            // Removes grid children whose names equal any prefab name plus "(Clone)". Destroy is
            // deferred until the end of the frame, so the child indices do not shift during the
            // loop.
            for (int i = 0; i < hexGridManagerObj.transform.childCount; i++)
            {
                for (int j = 0; j < hexGridManager.hexGroupPrefabs.Length; j++)
                {
                    if (hexGridManager.transform.GetChild(i).name == hexGridManager.hexGroupPrefabs[j].name + "(Clone)")
                    {
                        Destroy(hexGridManager.transform.GetChild(i).gameObject);
                    }
                }
            }
            tip1HexGroup = Instantiate(hexGridManager.hexGroupPrefabs[0]);
            hexGridManager.Spawn(tip1HexGroup);
        }
        ShowTip1();
    }

    private void Tip2()
    {
        // Groups below y -1.5 are removed first. The new group's control is disabled, so it can't
        // be dragged until the tap below is recognised. The tap hint appears after 0.3 s.
        foreach (GameObject hexg in GameObject.FindGameObjectsWithTag("HexGroup"))
        {
            if (hexg.transform.position.y < -1.5f)
            {
                Destroy(hexg);
            }
        }
        tip2HexGroup = Instantiate(hexGridManager.hexGroupPrefabs[1]);
        tip2HexGroup.GetComponent<HexGroupControl>().enabled = false;
        hexGridManager.Spawn(tip2HexGroup);
        Invoke("ShowTip2", 0.3f);
    }

    private void ShowTip1()
    {
        thumb.SetActive(true);
        animator.SetTrigger("TipThumbDrag");
    }

    private void ShowTip2()
    {
        thumb.SetActive(true);
        animator.SetTrigger("TipThumbTap");
    }

    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            isHold = false;
        }
        if (Input.GetMouseButtonDown(0))
        {
            isHold = true;
        }
        if (tip1HexGroup != null)
        {
            // The prefab asset's own position is the reference. Holding and moving the tip group
            // more than 0.4 units away hides the hint.
            if (Vector3.Distance(hexGridManager.hexGroupPrefabs[0].transform.position, tip1HexGroup.transform.position) > 0.4f && isHold)
            {
                StopAnimator();
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Every release starts a check while the tip group is set. IsSuccessTip1 clears
                // the group on success, which stops further checks.
                StartCoroutine(IsSuccessTip1());
            }
        }

        if (tip2HexGroup != null)
        {
            
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("TipThumb"))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The tap only counts while the hint state plays. Both the press and the
                    // release must land within 0.8 world units of DefaultPos.
                    touchStartPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (Vector2.Distance(tip2HexGroup.GetComponent<HexGroup>().DefaultPos, touchStartPosition) <= .8f)
                    {
                        isRotate = true;
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    if (Vector2.Distance(tip2HexGroup.GetComponent<HexGroup>().DefaultPos, Camera.main.ScreenToWorldPoint(Input.mousePosition)) <= .8f && isRotate)
                    {
                        // Snaps the group home, then re-enables its control so Rotate can work.
                        // Nulling the field stops this block on later frames.
                        tip2HexGroup.transform.position = tip2HexGroup.GetComponent<HexGroup>().DefaultPos;
                        tip2HexGroup.GetComponent<HexGroupControl>().enabled = true;
                        tip2HexGroup.GetComponent<HexGroupControl>().Rotate();
                        tip2HexGroup = null;
                        StopAnimator();
                        ChangeTipStatus(TipController.TipStatus.Tip2Completed);
                    }
                    isRotate = false;
                }
            }
        }

        // With 3 merges, time slows once to 0.6. With 4 or more it returns to 1. With 5 or more,
        // Finish is scheduled 0.2 s later on each frame.
        if (hexGridManager.MergeCount > 2)
        {
            if (hexGridManager.MergeCount == 3 && !isMatchTextShowed)
            {
                isMatchTextShowed = true;
                Time.timeScale = .6f;
            }

            if (hexGridManager.MergeCount > 3)
            {
                Time.timeScale = 1f;
            }

            if (hexGridManager.MergeCount > 4)
            {
                Invoke("Finish", 0.2f);
            }
        }
    }

    private void StopAnimator()
    {
        // The check skips re-triggering Stop and hiding the thumb when the animator already rests
        // in "Stopped".
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Stopped"))
        {
            animator.SetTrigger("Stop");
            thumb.SetActive(false);
        }

    }

    System.Collections.IEnumerator IsSuccessTip1()
    {
        // A short delay gives the released group time to update its Action before it is read.
        yield return new WaitForSeconds(0.02f);
        // Takes the first object with the HexGroup tag as the dragged group. Up or ToTarget counts
        // as a good drop.
        if (GameObject.FindGameObjectsWithTag("HexGroup")[0].GetComponent<HexGroup>().Action == HexGroup.Actions.Up || GameObject.FindGameObjectsWithTag("HexGroup")[0].GetComponent<HexGroup>().Action == HexGroup.Actions.ToTarget)
        {
            // Starting at 0.99 lets the loop begin. Each step subtracts 0.16: 0.83, 0.67, 0.51,
            // 0.35, 0.19. At 0.19, below 0.2, the scale resets to exactly 1 and the loop ends.
            Time.timeScale = .99f;
            tip1HexGroup = null;
            while (Time.timeScale != 1)
            {
                Time.timeScale -= .16f;
                yield return new WaitForSeconds(0.017f);
                if (Time.timeScale < 0.2f)
                {
                    Time.timeScale = 1;
                }
            }
            // Polls until at least two groups exist before tip 2 starts.
            while (GameObject.FindGameObjectsWithTag("HexGroup").Length < 2)
            {
                yield return new WaitForSeconds(0.01f);
            }
            ChangeTipStatus(TipController.TipStatus.Tip1Completed);
            Tip2();
        }
        else
        {
            // A bad drop replays the drag hint, and the same tip group stays in use.
            ShowTip1();
        }
    }

    private void Finish()
    {
        // After this, Start destroys the controller on every later load.
        ChangeTipStatus(TipController.TipStatus.Tip3Completed);
        Destroy(this.gameObject);
    }
}
