/*
 * Lets the player pick a withdrawal amount. Each item takes its amount from the panel's m_Amouts
 * at its id when enabled, and a click stores that id and amount as the shared choice.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现界面的提现金额选择控制
/// </summary>
public class WithdrawItem : MonoBehaviour
{
    #region 变量，字段
    [SerializeField] private WithdrawPanel m_WithdrawPanel;

    [Header("当前项id")]
    [SerializeField] private int id;
    [Header("选中框")]
    [SerializeField] private GameObject m_SelectObj;
    [Header("提现金额")]
    [SerializeField] private Text m_CashText;

    private Button button;
    private float m_TargetCash;
    #endregion

    #region Unity周期函数
    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnEnable()
    {
        // id must be a valid index into m_Amouts.
        m_TargetCash = m_WithdrawPanel.m_Amouts[id];

        m_CashText.text = m_TargetCash + "元";
    }

    private void Update()
    {
        // The selection is shared, so one click makes every item switch its frame on its next
        // Update.
        if (GlobalVariableInfor.SelectWithdrawId == id)
        {
            m_SelectObj.SetActive(true);
        }
        else
        {
            m_SelectObj.SetActive(false);
        }
    }

    void OnClick()
    {
        GlobalVariableInfor.SelectWithdrawId = id;
        GlobalVariableInfor.WithdrawTargetMoney = m_TargetCash;
    }
    #endregion
}
