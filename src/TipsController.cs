/*
 * Shows m_Content in its text for one second after Start, then destroys its own game object; Awake
 * and OnDisable do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 每日通知信息展示
/// </summary>
public class TipsController : MonoBehaviour
{
    #region 变量，字段
    /// <summary>
    /// Read once in Start, so set it right after instantiating.
    /// </summary>
    public string m_Content;
    [SerializeField] private Text m_Text;
    #endregion

    #region Unity周期函数
    private void Awake()
    {
        
    }


    IEnumerator Start()
    {
        m_Text.text = m_Content;
        yield return new WaitForSeconds(1.0f);
        Destroy(this.gameObject);
    }


    private void OnDisable()
    {

    }

    #endregion

}
