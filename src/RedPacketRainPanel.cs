/*
 * Runs the timed catch-the-packet mini-game. Each enable counts an opening, restores the full game
 * time and starts a 3-2-1 countdown with every child hidden. After the countdown, all children but
 * the last reappear and packets spawn at a fixed interval. Update shows the catch count and
 * remaining time. At zero it spawns the red-packet canvas and deactivates the panel, which stops
 * the spawning and saves the time that starts the main scene's cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包活动页面逻辑处理
/// </summary>
public class RedPacketRainPanel : MonoBehaviour
{
    #region 变量，字段

    /// <summary>
    /// Seconds per round; Update counts it down, so it is restored from fullGameTime on every
    /// enable.
    /// </summary>
    [SerializeField] private float m_GameTime = 10f;//游戏时长

    [Header("小游戏剩余时间")]
    [SerializeField] private Text m_RemainingTimeText;
    [Header("接到红包数量")]
    [SerializeField] private Text m_GetCountText;
    [Header("倒计时开始游戏时间")]
    [SerializeField] private Text m_CountDownTimeText;
    [Header("生成红包一系列信息")]
    [SerializeField] private Transform m_StartTrans;
    [SerializeField] private Transform m_EndTrans;
    [Header("每多少秒生成一个红包")]
    [SerializeField] private float m_InitSpanTime = 0.5f;
    [SerializeField] private Transform m_InitObjTrans;
    [Header("红包掉落到指定位置的持续时间")]
    [SerializeField] private float m_Duration = 6f;
    [SerializeField] private GameObject m_RedpacketPrefab;

    private bool startGame;
    private float fullGameTime;
    private GameObject initPrefab;

    #endregion

    #region Unity周期函数
    private void Awake()
    {
        fullGameTime = m_GameTime;
    }

    private void OnEnable()
    {
        // Increments the stored open count and turns the task flag on when the saved count
        // reaches 2, meaning this is the day's second opening.
        int numbers = GlobalVariableInfor.GetOpenRedPacketRainNumber();
        PlayerPrefs.SetInt(GlobalVariableInfor.OpenRedPacketRainNumber, ++numbers);
        if (numbers == 2)
        {
            GlobalVariableInfor.isTaskRevive = true;
        }

        m_GameTime = fullGameTime;

        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        // Reset so the payout of 0.01 per packet counts only this round's catches.
        GlobalVariableInfor.GetRedPacketCount = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        m_CountDownTimeText.fontSize = 150;
        m_CountDownTimeText.text = "3";
        m_CountDownTimeText.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        m_CountDownTimeText.text = "2";
        yield return new WaitForSeconds(1f);
        m_CountDownTimeText.text = "1";
        yield return new WaitForSeconds(1f);
        m_CountDownTimeText.fontSize = 110;
        m_CountDownTimeText.text = "开始";
        yield return new WaitForSeconds(0.5f);
        m_CountDownTimeText.gameObject.SetActive(false);

        // The loop stops one short, so the last child stays hidden during play.
        for (int i = 0; i < transform.childCount - 1; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        startGame = true;

        StartCoroutine(InitGenerateRedPacket());
    }

    IEnumerator InitGenerateRedPacket()
    {

        while (true)
        {
            // Random x within ±153 at y 67, local to m_InitObjTrans; RedPacketPrefabCtrl drops it
            // to −67.
            float x = Random.Range(-153f, 153f);
            float y = 67f;

            initPrefab = Instantiate(m_RedpacketPrefab, new Vector3(x, y, 0), Quaternion.identity);
            // Set before the packet's Start runs, which is where the fall tween reads it.
            initPrefab.GetComponent<RedPacketPrefabCtrl>().duration = m_Duration;
            initPrefab.transform.SetParent(m_InitObjTrans, false);
            initPrefab.SetActive(true);
            // Spawning never ends by itself; it stops only when this object is deactivated.
            yield return new WaitForSeconds(m_InitSpanTime);

        }

    }

    private void Update()
    {


        if (startGame)
        {


            m_GetCountText.text = string.Format("已经接到{0}个红包", GlobalVariableInfor.GetRedPacketCount);

            if (m_GameTime > 0)
            {
                m_GameTime -= Time.deltaTime;

                m_RemainingTimeText.text = "剩余时间：" + m_GameTime.ToString("f1") + " 秒";
            }
            else
            {
                m_GameTime = 0;
                m_RemainingTimeText.text = string.Empty;

                // Runs once per round, because startGame is cleared right after.
                Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
                startGame = false;

                gameObject.SetActive(false);

            }
        }
    }

    private void OnDisable()
    {
        // Saved in the invariant culture's date format; MainSceneManager parses it back with
        // Convert.ToDateTime in the same culture.
        PlayerPrefs.SetString(GlobalVariableInfor.CoolingTime, System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    #endregion
}
