/*
 * Shows a floating combo label that rises every frame and fades once it has moved more than 6
 * units from its start. SetComboNumber writes the text and shows the count only for combos above
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboControl : MonoBehaviour
{
    Text comboText;

    Vector3 startPosition;

    Color startColor;
    Color transparentColor;

    float t;

    void Awake()
    {
        comboText = GetComponent<Text>();
        // The label is destroyed one second after creation, however far its fade has gone.
        Destroy(gameObject, 1f);
    }

    void Start ()
    {
        this.startPosition = this.transform.position;
        this.startColor = this.comboText.color;
        this.transparentColor = this.comboText.color;
        this.transparentColor.a = 0;
	}
    
    public void SetComboNumber(int comboNumber)
    {
        if (comboNumber > 1)
            comboText.text = "连击 X" + comboNumber;
        else
            comboText.text = "连击!";
    }

	void Update ()
    {
        // Moves up 2 units per frame, so the speed depends on frame rate. After a few frames the
        // distance passes 6 and fading begins.
        this.transform.Translate(new Vector3(0, 2, 0));
        if (Vector3.Distance(this.startPosition, this.transform.position) > 6)
        {
            this.t += 0.7f * Time.deltaTime;
            // Applying smoothstep twice gives a softer ease. t grows by 0.7 per second, so it
            // stays below about 0.7 before the one-second destroy.
            this.comboText.color = Color.Lerp(this.startColor, this.transparentColor, Mathf.SmoothStep(0, 1, Mathf.SmoothStep(0, 1, this.t)));
        }
        else if (Vector3.Distance(this.startPosition, this.transform.position) > 20)
        {
            Destroy(this.gameObject);
        }
	}
}
