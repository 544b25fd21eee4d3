/*
 * Flies the prize card toward the coin counter or the undo button, whichever card is active, and
 * closes the surprise box popup part way through. It then refreshes both displays and reparents
 * this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class PrizeCardController : MonoBehaviour
{
    public GameObject cardCoin;
    public GameObject cardUndo;

    private Vector2 firstPosition = new Vector2(0, 65f);
    private RectTransform rec;

    public UndoController undoController;
    public CoinManager coinManager;
    public GameObject boxOpened;
    public SurpriseBoxPanel surpriseBoxPanel;
    void Start()
    {
        // The animation moves and scales the parent of cardCoin, not the card itself.
        rec = cardCoin.transform.parent.gameObject.GetComponent<RectTransform>();
    }

    void Update()
    {
    }
    public void MoveToNextPosition()
    {
        StartCoroutine(MoveToUndo());
    }
    public IEnumerator MoveToUndo()
    {
        Vector2 undoPosition = new Vector2(400, -450);
        Vector2 coinPosition = new Vector2(-350, 900);
        Vector2 finalPosition = new Vector2(0, 0);
        // The undo check comes second, so it wins when both cards are active. With neither active,
        // the card flies to the origin.
        if (cardCoin.activeSelf)
        {
            finalPosition = coinPosition;
        }
        if (cardUndo.activeSelf)
        {
            finalPosition = undoPosition;
        }

        Invoke("ClosePopUp", 0.2f);
        float tPos = 0;
        // tPos grows by 3 per second, so the loop lasts about 0.43 s. Lerp clamps at 1, so the
        // card reaches its target near 0.33 s. Scale shrinks 0.02 per frame, about 0.52 over 26
        // frames at 60 fps.
        while (tPos < 1.3f)
        {
            tPos += Time.deltaTime * 3;
            rec.anchoredPosition = Vector2.Lerp(firstPosition, finalPosition, tPos);
            rec.localScale = new Vector3(rec.localScale.x - 0.02f, rec.localScale.y - 0.02f, rec.localScale.z - 0.02f);
            yield return null;
        }
        undoController.Refresh();
        coinManager.RefreshText();
        transform.SetParent(boxOpened.transform.parent);
    }
    void ClosePopUp()
    {
        surpriseBoxPanel.ClosePopUp();
    }

}
