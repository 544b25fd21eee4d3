/*
 * Applies the selected skin's color to a UI Text on the same GameObject. After the base OnSkin
 * runs, the switch on textType picks one color field from SkinManager.Instance.SelectedSkinData
 * and assigns it. Only the text color changes; the font, size and content are left alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinText : SkinBehaviour {
	/// <summary>
	/// Chosen in the Inspector and saved as an integer, so new TextTypes members belong at the end
	/// to keep existing assignments valid.
	/// </summary>
	public SkinText.TextTypes textType;
	
	public enum TextTypes {
		CoinText,
		BestScoreText,
		GameplayText,
		ComboText,	
		StarterPackText,
        TapToContinueText,
        GameOverScoreText,
        PowerUpQtyText
	}
	
	public override void OnSkin() {
		base.OnSkin ();
		
		// Each of the eight TextTypes members has its own case and matching color field. The case
		// order does not matter.
		switch(textType){
		
		case TextTypes.CoinText:
				this.GetComponent<Text> ().color = SkinManager.Instance.SelectedSkinData.coinTextColor;
			break;
			
		case TextTypes.BestScoreText:
				this.GetComponent<Text> ().color = SkinManager.Instance.SelectedSkinData.bestScoreTextColor;
			break;

		case TextTypes.GameplayText:
				this.GetComponent<Text> ().color = SkinManager.Instance.SelectedSkinData.gameplayTextColor;
			break;

        case TextTypes.ComboText:
				this.GetComponent<Text> ().color = SkinManager.Instance.SelectedSkinData.comboTextColor;
			break;

        case TextTypes.StarterPackText:
                this.GetComponent<Text> ().color = SkinManager.Instance.SelectedSkinData.starterPackTextColor;
            break;

        case TextTypes.GameOverScoreText:
            this.GetComponent<Text>().color = SkinManager.Instance.SelectedSkinData.gameOverScoreTextColor;
            break;

        case TextTypes.TapToContinueText:
            this.GetComponent<Text>().color = SkinManager.Instance.SelectedSkinData.tapToContinueTextColor;
            break;
        case TextTypes.PowerUpQtyText:
            this.GetComponent<Text>().color = SkinManager.Instance.SelectedSkinData.powerUpQtyTextColor;
            break;
        }
	}

}
