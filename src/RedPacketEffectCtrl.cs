/*
 * Moves the object 50 units down from its local y at a steady rate, then destroys it; disabling it
 * also destroys it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// 生成的红包在地上展示的动画效果
/// </summary>
public class RedPacketEffectCtrl : MonoBehaviour
{
    public float duration = 1f;
    private float m_StartY;
    private float m_EndY;


    private void Awake()
    {
        gameObject.SetActive(true);

        // Overrides the inspector value, so the drop always takes 0.3 s.
        duration = 0.3f;
    }


    void Start()
    {

        m_StartY = transform.localPosition.y;//实时获取预制体 Y轴
        m_EndY = m_StartY - 50;

        transform.DOLocalMoveY(m_EndY, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            DestroyImmediate(gameObject);
        });
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }
    
}
