/*
 * Applies the selected skin to one SpriteRenderer on the same GameObject. When OnSkin runs, the
 * base behaviour runs first. The switch on spriteType then copies one sprite or one color from
 * SkinManager.Instance.SelectedSkinData onto the renderer. Each case changes only one property, so
 * the renderer's other setting stays as it was set in the scene or by an earlier call. Calling
 * OnSkin again after the selected skin changes overwrites the previous value.
 */
using UnityEngine;

public class SkinSprite : SkinBehaviour {
	/// <summary>
	/// Set per instance in the Inspector. It decides which single skin field this renderer takes,
	/// so each skinned sprite object needs its own SkinSprite with the right value.
	/// </summary>
	public SkinSprite.SpriteTypes spriteType;

	/// <summary>
	/// Unity stores enum fields as their integer value. Inserting or reordering members would
	/// silently remap every spriteType already saved in scenes and prefabs, so new members belong
	/// at the end, as with ReplaceAnimBg. Every member has a case in OnSkin.
	/// </summary>
	public enum SpriteTypes {
		HexGridBg,
		RotateControl,
		Hex1,
		Hex2,
		Hex3,
		Hex4,
		Hex5,
		Hex6,
		Hex7,
		Hex8,
		Hex9,
		HexBomb,
		HexColor1,
		HexColor2,
		HexColor3,
		HexColor4,
		HexColor5,
		HexColor6,
		HexColor7,
		HexColor8,
		HexColor9,
		HexShadow1,
		HexShadow2,
		HexShadow3,
		HexShadow4,
		HexShadow5,
		HexShadow6,
		HexShadow7,
		HexShadow8,
		HexShadow9,
		HammerX,
        ReplaceAnimBg
	}

	public override void OnSkin() {
		// Runs the base skin handling before the type-specific assignment below.
		base.OnSkin ();

		// GetComponent is called inside each case, so the lookup happens on every OnSkin call
		// rather than being cached.
		switch (spriteType){
			
		case SpriteTypes.HexGridBg:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexGridBgColor;
			break;	
		// Takes the same hexGridBgColor as the grid background, so both always tint alike for a
		// given skin.
		case SpriteTypes.RotateControl:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexGridBgColor;
			break;
			
		// Hex1–Hex9 and HexBomb replace the sprite image itself and leave the tint color
		// unchanged.
		case SpriteTypes.Hex1:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex1;
			break;
		case SpriteTypes.Hex2:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex2;
			break;
		case SpriteTypes.Hex3:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex3;
			break;
		case SpriteTypes.Hex4:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex4;
			break;
		case SpriteTypes.Hex5:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex5;
			break;
		case SpriteTypes.Hex6:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex6;
			break;
		case SpriteTypes.Hex7:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex7;
			break;
		case SpriteTypes.Hex8:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex8;
			break;
		case SpriteTypes.Hex9:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hex9;
			break;	
		case SpriteTypes.HexBomb:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexBomb;
			break;
					
		// HexColor1–HexColor9 only set the renderer color, which tints whatever sprite is already
		// assigned rather than swapping the image.
		case SpriteTypes.HexColor1:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor1;
			break;
		case SpriteTypes.HexColor2:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor2;
			break;
		case SpriteTypes.HexColor3:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor3;
			break;
		case SpriteTypes.HexColor4:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor4;
			break;
		case SpriteTypes.HexColor5:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor5;
			break;
		case SpriteTypes.HexColor6:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor6;
			break;
		case SpriteTypes.HexColor7:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor7;
			break;
		case SpriteTypes.HexColor8:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor8;
			break;
		case SpriteTypes.HexColor9:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hexColor9;
			break;		
			
		// Shadow cases swap the sprite, like the Hex cases, using the matching hexShadow field.
		case SpriteTypes.HexShadow1:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow1;
			break;
		case SpriteTypes.HexShadow2:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow2;
			break;
		case SpriteTypes.HexShadow3:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow3;
			break;
		case SpriteTypes.HexShadow4:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow4;
			break;
		case SpriteTypes.HexShadow5:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow5;
			break;
		case SpriteTypes.HexShadow6:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow6;
			break;
		case SpriteTypes.HexShadow7:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow7;
			break;
		case SpriteTypes.HexShadow8:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow8;
			break;
		case SpriteTypes.HexShadow9:
			this.GetComponent<SpriteRenderer> ().sprite = SkinManager.Instance.SelectedSkinData.hexShadow9;
			break;
			
		// HammerX is tinted, not re-imaged.
		case SpriteTypes.HammerX:
			this.GetComponent<SpriteRenderer> ().color = SkinManager.Instance.SelectedSkinData.hammerXColor;
			break;
        // Borrows gameplayButtonColor, so this background follows the skin's button color rather
        // than having a field of its own.
        case SpriteTypes.ReplaceAnimBg:
            this.GetComponent<SpriteRenderer>().color = SkinManager.Instance.SelectedSkinData.gameplayButtonColor;
            break;

        }
	}

}
