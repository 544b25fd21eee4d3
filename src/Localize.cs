/*
 * Fills a UGUI Text with the localized string for key when the component starts, using the Text on
 * the same object when none is assigned; an empty key leaves the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Because of ExecuteInEditMode, Start also runs in the editor, so the text is filled in while
/// editing scenes.
/// </summary>
[ExecuteInEditMode]
public class Localize : MonoBehaviour
{

    /// <summary>
    /// 本地化数据的key
    /// </summary>
    public string key = "";

    /// <summary>
    /// 本地化显示的Text
    /// </summary>
    public Text uguiText;

    private void Start()
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        SetUGUIText();
    }

    /// <summary>
    /// 设置UGUI的Text
    /// </summary>
    private void SetUGUIText()
    {
        if (uguiText == null)
            uguiText = this.GetComponent<Text>();
        uguiText.text = LocalizationManager.Instance.GetText(key);
    }
}
