/*
 * Drives a withdrawal screen. Awake copies the withdrawal tiers from
 * GlobalVariableInfor.G_TargetMoney into m_Amouts and wires both buttons. Each enable resets the
 * selection to the first tier and reports the opening through two event senders. Every frame the
 * shown balance is refreshed from the stored money value. The withdraw button only compares the
 * selected target with that balance and briefly shows a shortage tip when the balance is too low.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WithdrawPanel : MonoBehaviour {

    [Header("当前账户余额")]
    [SerializeField]
    private Text m_BalanceText;
    [Header("提现界面按钮")]
    [SerializeField]
    private Button m_BackButton;             //退出按钮
    [SerializeField]
    private Button m_WithdrawButton;            //提现按钮
    [Header("提现额度设置-4个档次顺序读取")]
    public float[] m_Amouts;            //提现额度档位

    [Header("余额不足提示")]
    [SerializeField]
    private GameObject m_TipsObj;       
    [SerializeField]
    private Text m_TipsText;

    private float m_HaveMoney;          //拥有余额


    // Use this for initialization
    private void Awake () {
        //初始化提现余额档次
        for (int i = 0; i < GlobalVariableInfor.G_TargetMoney.Length; i++)
        {
            // m_Amouts must be at least as long as G_TargetMoney, or this throws
            // IndexOutOfRangeException.
            m_Amouts[i] = GlobalVariableInfor.G_TargetMoney[i];
        }

        //添加返回按钮监听
        m_BackButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        //添加提现按钮监听
        m_WithdrawButton.onClick.AddListener(WithdrawOnClick);
    }

    private void OnEnable()
    {
        //默认进来隐藏
        m_TipsObj.SetActive(false);

        //默认提现档次额度
        GlobalVariableInfor.SelectWithdrawId = 0;
        // The first tier is the default, so m_Amouts must not be empty.
        GlobalVariableInfor.WithdrawTargetMoney = m_Amouts[0];

        //数据打点-提现页面-打开
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Withdraw, "提现页面打开", "0");

        //发送消息-打开提现页面
        GameInfoEvent.SendGameEvent(GameEventType.UI_Withdraw, "提现页面打开", "0");
    }

    // Update is called once per frame
    private void Update () {

        //实时更新余额
        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);

        // "f2" gives two decimals, so a balance of 3.5 shows as 3.50 元.
        m_BalanceText.text = m_HaveMoney.ToString("f2") + " 元";
    }

    //提现按钮
    private void WithdrawOnClick()
    {
        // A target equal to the balance passes this check; only a strictly greater target shows
        // the tip.
        if (GlobalVariableInfor.WithdrawTargetMoney > m_HaveMoney)
        {
            Debug.Log("余额不足");
            StartCoroutine(ShowTips("余额不足"));
            return;
        }
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    private IEnumerator ShowTips(string content)
    {
        m_TipsText.text = content;

        m_TipsObj.SetActive(true);

        // The tip hides after one second of scaled game time.
        yield return new WaitForSeconds(1f);

        m_TipsObj.SetActive(false);
    }

    private void OnDisable()
    {
        //实时隐藏
        m_TipsObj.SetActive(false);
    }


}
