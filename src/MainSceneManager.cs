/*
 * Drives the main scene's red-packet features. Awake shows or hides them by the build flag and
 * wires the rain and withdraw buttons. Each frame, Update recomputes the rain cooldown from the
 * time saved when the rain panel last closed, and refreshes the balance text. While the cooldown
 * runs, the rain button is locked and shows a countdown. Once it ends, the button unlocks and a
 * repeating squash effect and a stream of bubbles run, gated by the shared OpenRedPackerRainFX
 * flag so only one round starts at a time.
 */
using System;
using System.Globalization;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// 网赚版主场景管理
/// </summary>
public class MainSceneManager : MonoBehaviour
{
    #region 变量，字段
    /// <summary>
    /// Cooldown length in minutes: it is compared with the elapsed minutes and multiplied by 60 for
    /// the countdown.
    /// </summary>
    [SerializeField] private float m_CoolingTime = 1f;
    [Header("网赚版相关功能按钮")]
    [SerializeField] private GameObject[] m_AllGameObject;
    [Header("Canvas")]
    [SerializeField] private Transform m_Canvas;

    [Header("红包雨1")]
    [SerializeField] private Button m_RedGiftRainButton;
    [SerializeField] private Transform[] m_Icons;
    [SerializeField] private Transform m_StartTrans;
    [SerializeField] private GameObject m_EffectObj;
    /// <summary>
    /// Lets InitEffect start only once per ready period; InitEffect clears it and the cooldown
    /// branch sets it back.
    /// </summary>
    private bool isStart = true;
    /// <summary>
    /// Loop condition of InitEffect; the cooldown branch clears it, so the bubble stream stops at
    /// its next pass.
    /// </summary>
    private bool isInitEffect = true;
    [SerializeField] private Text m_CoolingTimeText;
    private DateTime recordDate;
    private TimeSpan span;
    private float spanMinutes;
    private int spanSeconds;
    private GameObject effectObj;
    private int seconds;
    private int deltaSeconds;
    private int deltaSecondsOut, mins;

    [Header("提现")]
    [SerializeField] private Button m_WithdrawButton;
    [SerializeField] private Text m_HasMoneyText;

    [Header("红包雨页面")]
    [SerializeField] private GameObject m_RedPacketRainPanel;
    [Header("提现页面")]
    [SerializeField] private GameObject m_WithdrawPanel;
    #endregion

    #region Unity周期函数
    private void Awake()
    {
        m_RedPacketRainPanel.SetActive(false);
        m_WithdrawPanel.SetActive(false);

        if (BuildSetting.Instance.showRedGift)
        {
            foreach (var item in m_AllGameObject)
            {
                item.SetActive(true);
            }

            if (!GlobalVariableInfor.JudgeIsGetRewardOfNew())
            {
                Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
            }
        }
        else
        {
            foreach (var item in m_AllGameObject)
            {
                item.SetActive(false);
            }

            // Returning here leaves both buttons without listeners, so a hidden feature can't be
            // opened.
            return;
        }

        m_RedGiftRainButton.onClick.AddListener(OpenRedGiftRainPanel);
        m_WithdrawButton.onClick.AddListener(OpenWithdrawPanel);

    }

    void OnEnable()
    {
        GlobalVariableInfor.OpenRedPackerRainFX = true;
    }

    private void Update()
    {
        if (!BuildSetting.Instance.showRedGift) return;

        DisplayRedPointForRain();

        // The balance is read from saved data every frame, so amounts saved by RedGiftPanel appear
        // here without any refresh call.
        DisplayHasMoneyInfor(GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney));
    }

    #endregion

    #region 功能函数
    public void OpenRedGiftRainPanel()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PacketRain_Click, "红包雨参与", "0");
        GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Click, "红包雨参与", "0");

        // The rain panel opens only when the rewarded ad reports success; a false result sends no
        // finish events and leaves the panel closed.
        ADInterface.Instance.SendADVideoEvent(ADType.RedGift, ADSpot.RewardVideoAD_RedGiftRain, (result) =>
        {
            if (!result) return;
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PacketRain_Finish, "红包雨完成", "0");
            GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Finish, "红包雨完成", "0");
            GlobalVariableInfor.isPlayRedPacketRain = true;
            m_RedPacketRainPanel.SetActive(true);
        }
        );
    }

    private void DisplayRedPointForRain()
    {
        // RedPacketRainPanel saves this time when it closes, so the cooldown runs from the end of
        // the last rain.
        recordDate = Convert.ToDateTime(GlobalVariableInfor.GetRecordTime(), CultureInfo.InvariantCulture);
        span = DateTime.Now - recordDate;
        // Elapsed minutes rounded to two places: 30 s gives 0.50, still cooling under a 1-minute
        // cooldown, and 60.2 s gives 1.00, which also still counts as cooling because the test is
        // strictly greater.
        spanMinutes = float.Parse(span.TotalMinutes.ToString("f2"));
        spanSeconds = (int)span.TotalSeconds;

        if (spanMinutes > m_CoolingTime)
        {
            GlobalVariableInfor.IsOnCooldown = false;
            m_RedGiftRainButton.interactable = true;
            m_CoolingTimeText.text = string.Empty;

            isInitEffect = true;

            // The coroutine clears this flag at once, so no second round starts until it sets the
            // flag again.
            if (GlobalVariableInfor.OpenRedPackerRainFX)
            {
                StartCoroutine(DisplayJellyEffect());
            }


        }
        else
        {
            GlobalVariableInfor.IsOnCooldown = true;
            m_RedGiftRainButton.interactable = false;
            m_CoolingTimeText.text = ConvertSpanTime(m_CoolingTime);
            m_RedGiftRainButton.transform.localScale = Vector3.one;

            GlobalVariableInfor.OpenRedPackerRainFX = true;
            isInitEffect = false;
            StopCoroutine(InitEffect());
            StopCoroutine(DisplayJellyEffect());

            isStart = true;
        }
    }

    /// <summary>
    /// Squashes each icon in turn, 0.25 s apart, starts the bubble stream if it isn't running, then
    /// sets the flag again after 1.5 s. With four icons, a round lasts about 2.5 s.
    /// </summary>
    IEnumerator DisplayJellyEffect()
    {
        GlobalVariableInfor.OpenRedPackerRainFX = false;

        foreach (var item in m_Icons)
        {
            // Each icon flattens to 1.2 by 0.7 over 0.3 s, and its finish resets every icon over
            // 0.1 s, so the tweens overlap into a wobble.
            item.DOScale(new Vector3(1.2f, 0.7f, 1f), 0.3f).OnComplete(() =>
            {
                foreach (var icon in m_Icons)
                {
                    icon.DOScale(Vector3.one, 0.1f);
                }
            });
            yield return new WaitForSeconds(0.25f);
        }
        if (isStart)
        {
            StartCoroutine(InitEffect());
        }
        yield return new WaitForSeconds(1.5f);
        GlobalVariableInfor.OpenRedPackerRainFX = true;
    }

    //生成动态气泡效果
    IEnumerator InitEffect()
    {
        isStart = false;

        while (isInitEffect)
        {
            // Random x within ±25.2 at y 0, taken as local to m_StartTrans once reparented.
            float x = UnityEngine.Random.Range(-25.2f, 25.2f);
            float y = 0;

            effectObj = Instantiate(m_EffectObj, new Vector3(x, y, 0), Quaternion.identity);
            effectObj.transform.SetParent(m_StartTrans, false);
            effectObj.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

    }

    /// <summary>
    /// Builds the mm:ss text for the time left, which is the cooldown in seconds minus the elapsed
    /// whole seconds. With 1 minute and 30 s elapsed, 60 − 30 gives "00:30"; with 5 minutes and 30
    /// s elapsed, 270 splits into "04:30".
    /// </summary>
    string ConvertSpanTime(float cooltime)
    {
        seconds = (int)(cooltime * 60);

        deltaSeconds = seconds - spanSeconds;

        if (deltaSeconds < 10)
        {
            return string.Format("00:0{0}", deltaSeconds);
        }
        else if (deltaSeconds >= 10 && deltaSeconds < 60)
        {
            return string.Format("00:{0}", deltaSeconds);
        }
        else
        {
            mins = deltaSeconds / 60;

            deltaSecondsOut = deltaSeconds - (mins * 60);
        }


        if (mins <= 0)
        {
            if (deltaSeconds < 10)
            {
                return string.Format("00:0{0}", deltaSeconds);
            }
            else
            {
                return string.Format("00:{0}", deltaSeconds);
            }

        }
        else if (mins >= 0 && mins < 10)
        {
            if (deltaSecondsOut < 10)
            {
                return string.Format("0{0}:0{1}", mins, deltaSecondsOut);
            }
            else
            {
                return string.Format("0{0}:{1}", mins, deltaSecondsOut);
            }
        }
        else if (mins >= 10 && mins < 60)
        {
            if (deltaSecondsOut < 10)
            {
                return string.Format("{0}:0{1}", mins, deltaSecondsOut);
            }
            else
            {
                return string.Format("{0}:{1}", mins, deltaSecondsOut);
            }
        }
        else
        {
            // Sixty minutes or more left yields empty text.
            return string.Empty;
        }
    }

    //打开提现界面
    private void OpenWithdrawPanel()
    {
        m_WithdrawPanel.SetActive(true);
    }

    /// <summary>
    /// 展示用户当前拥有金额
    /// </summary>
    private void DisplayHasMoneyInfor(float hasMoney = 12.12f)
    {
        m_HasMoneyText.text = hasMoney.ToString("f2") + "元";
    }
    #endregion

}
