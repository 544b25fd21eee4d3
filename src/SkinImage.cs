/*
 * Copies one field of the selected skin onto this object's UI Image, chosen by imageType: either a
 * sprite, after which the Image is resized to the sprite's native size, or a colour. It runs at
 * Awake through SkinBehaviour and again whenever SkinManager changes skin, so SkinManager.Instance
 * must already be assigned by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinImage : SkinBehaviour {
	/// <summary>
	/// Unity stores a serialized enum field as its integer, so inserting a value before existing
	/// ones changes what objects already set in the editor show; each value needs a case below.
	/// </summary>
	public enum ImageType {
		Logo,
		SkinChangeButton,
		PlayButton,
		SettingsButton,
		RateButton,
		LeaderboardButton,
		NoAdsButton,
		RV25CoinsButton,
		PauseButton,
		GamePlayButton,
		UndoPrice,
		StarterPackButton,
		HomePanel,
		GameOverPanel,
		HammerAnim,
		ReviveButton,
        Number0,
        Number1,
        Number2,
        Number3,
        Number4,
        Number5,
		RetryButton,
        ShareButton,
        PowerUpQtyBg,
	}
	public ImageType imageType;

	public override void OnSkin() {
		base.OnSkin();

		// Objects without an Image are skipped silently, so the component can sit on any object
		// without error.
		if(GetComponent<Image>() == null) {
			return;
		}

		// A value with no case leaves the Image unchanged but still reaches SetNativeSize.
		switch(imageType) {
		case ImageType.Logo:
			// Every case reads SelectedSkinData, so the result reflects selectedSkinIndex at the
			// moment OnSkin runs.
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.logo;
			break;
		case ImageType.SkinChangeButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.skinChangeButton;
			break;
		case ImageType.PlayButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.playButton;
			break;
		case ImageType.SettingsButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.settingsButton;
			break;
		case ImageType.RateButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.rateButton;
			break;
		case ImageType.LeaderboardButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.leaderboardButton;
			break;
		case ImageType.NoAdsButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.noAdsButton;
			break;
		case ImageType.RV25CoinsButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.rv25CoinsButton;
			break;
		// PauseButton and UndoPrice are tinted with the skin's gameplay text colour, not
		// gameplayButtonColor.
		case ImageType.PauseButton:
			GetComponent<Image>().color = SkinManager.Instance.SelectedSkinData.gameplayTextColor;
			return;
		case ImageType.GamePlayButton:
			GetComponent<Image>().color = SkinManager.Instance.SelectedSkinData.gameplayButtonColor;
			return;
		case ImageType.UndoPrice:
			GetComponent<Image>().color = SkinManager.Instance.SelectedSkinData.gameplayTextColor;
			return;
		case ImageType.StarterPackButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.starterPackButton;
			break;
		case ImageType.HomePanel:
			// HomePanel uses the same baseColor that SkinManager gives the camera background, so
			// the panel and the backdrop match.
			GetComponent<Image>().color = SkinManager.Instance.SelectedSkinData.baseColor;
			return;
		case ImageType.GameOverPanel:
			GetComponent<Image>().color = SkinManager.Instance.SelectedSkinData.gameOverColor;
			return;
		case ImageType.HammerAnim:
			GetComponent<Image>().color = SkinManager.Instance.SelectedSkinData.hammerAnimColor;
			return;
		case ImageType.ReviveButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.reviveButton;
			break;
		case ImageType.Number0:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.number0;
			break;
		case ImageType.Number1:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.number1;
			break;
		case ImageType.Number2:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.number2;
			break;
		case ImageType.Number3:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.number3;
			break;
		case ImageType.Number4:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.number4;
			break;
		case ImageType.Number5:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.number5;
			break;
		case ImageType.RetryButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.retryButton;
			break;
		case ImageType.ShareButton:
			GetComponent<Image>().sprite = SkinManager.Instance.SelectedSkinData.shareButton;
			break;
		case ImageType.PowerUpQtyBg:
			GetComponent<Image>().color = SkinManager.Instance.SelectedSkinData.powerUpQtyBgColor;
			return;
		}

		// Colour-only types return above and keep their layout; sprite types take the sprite's
		// native size.
		GetComponent<Image>().SetNativeSize();
	}
}
