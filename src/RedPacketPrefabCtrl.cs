/*
 * A falling rain packet slides at a steady rate from its local y to the mirrored −y over duration,
 * then is destroyed. A pointer press counts a catch and removes it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 红包预制体从Y轴指定位置自动下落
/// </summary>
public class RedPacketPrefabCtrl : MonoBehaviour,IPointerDownHandler
{
    private Button button;
    public float duration = 6f;
    private float m_StartY;
    private float m_EndY;
  


    private void Awake()
    {
        gameObject.SetActive(true);
    }

    void Start()
    {
      
            m_StartY = transform.localPosition.y;//实时获取预制体 Y轴
            // A packet spawned at y 67 ends at −67.
            m_EndY = -m_StartY;

        button = GetComponent<Button>();

        transform.DOLocalMoveY(m_EndY, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            DestroyImmediate(gameObject);
        });

       
    }

    private void OnDisable()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    void OnClick()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData != null)
        {
            // This count drives the rain payout of 0.01 per packet.
            GlobalVariableInfor.GetRedPacketCount++;
            Destroy(gameObject);
        }
    }
}
