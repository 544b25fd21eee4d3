/*
 * Asset, made from the Create menu under Skin Data, that holds one skin's colours and sprites;
 * SkinManager picks one by index, and SkinImage copies its fields onto UI images.
 */
using UnityEngine;
 
[CreateAssetMenu (menuName = "Skin Data")]
 
public class SkinData : ScriptableObject {
	public string skinName;
	[Space(4)]
	public Color baseColor;
	public Sprite logo;
	public Color gameOverColor;
	[Header("Button")]
	[Space(4)]
	public Sprite skinChangeButton;
	public Sprite playButton;
	public Sprite settingsButton;
	public Sprite rateButton;
	public Sprite leaderboardButton;
	public Sprite noAdsButton;
	public Sprite shareButton;
	public Sprite rv25CoinsButton;
	public Sprite starterPackButton;
	public Sprite retryButton;
	public Sprite reviveButton;

    /// <summary>
    /// number0 to number5 are read by the matching SkinImage Number types; sprites assigned here
    /// are shown at their native size.
    /// </summary>
    public Sprite number0;
    public Sprite number1;
    public Sprite number2;
    public Sprite number3;
    public Sprite number4;
    public Sprite number5;
	public Color gameplayButtonColor;
    public Color powerUpQtyBgColor;

	[Header("Text")]
	[Space(4)]
	public Color coinTextColor;
	public Color bestScoreTextColor;

	/// <summary>
	/// gameplayTextColor also tints the PauseButton and UndoPrice images, not just text.
	/// </summary>
	public Color gameplayTextColor;

	public Color comboTextColor;
	public Color starterPackTextColor;
	public Color gameOverScoreTextColor;
	public Color tapToContinueTextColor;
    public Color powerUpQtyTextColor;

	[Header("Gameplay")]
	[Space(4)]
	public Color hexGridBgColor;
	public Color hammerXColor;
	public Color hammerAnimColor;

	[Space(4)]
	public Sprite hex1;
	public Sprite hex2;
	public Sprite hex3;
	public Sprite hex4;
	public Sprite hex5;
	public Sprite hex6;
	public Sprite hex7;
	public Sprite hex8;
	public Sprite hex9;
	public Sprite hexBomb;

	[Space(4)]
	public Color hexColor1;
	public Color hexColor2;
	public Color hexColor3;
	public Color hexColor4;
	public Color hexColor5;
	public Color hexColor6;
	public Color hexColor7;
	public Color hexColor8;
	public Color hexColor9;

	[Space(4)]
	public Sprite hexShadow1;
	public Sprite hexShadow2;
	public Sprite hexShadow3;
	public Sprite hexShadow4;
	public Sprite hexShadow5;
	public Sprite hexShadow6;
	public Sprite hexShadow7;
	public Sprite hexShadow8;
	public Sprite hexShadow9;
}
