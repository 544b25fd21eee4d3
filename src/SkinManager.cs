/*
 * Picks the active SkinData by a saved index, paints the camera background with its base colour,
 * and pushes skin changes to every registered SkinBehaviour. ChangeSkin toggles between indices 0
 * and 1 only, so skinDatas needs at least two entries.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour {
	public static SkinManager Instance;

	private const string PrefsSelectedSkinIndex = "SelectedSkinIndex";

	public static List<SkinBehaviour> SkinBehaviours = new List<SkinBehaviour>();

	public SkinData[] skinDatas;
	public int selectedSkinIndex;
    
	public Text dragItToHere;
	public Text TapToRotate;
	public Text tips;
	public SkinData SelectedSkinData {
		get {
			return skinDatas[selectedSkinIndex];
		}
	}

	public SkinData NotSelectedSkinData {
		get {
			return skinDatas[selectedSkinIndex==0 ? 1 : 0];
		}
	}

	void Awake() {
		Instance = this;
		selectedSkinIndex = PlayerPrefs.GetInt(PrefsSelectedSkinIndex, 0);
		GetComponent<Camera>().backgroundColor = SelectedSkinData.baseColor;
	}

	void Update()
	{
		// Every frame, hint texts are white on skin 0 and black on any other; tips has no null
		// check and must be assigned.
		if (selectedSkinIndex == 0)
		{
			if (dragItToHere != null)
			{
				dragItToHere.color = Color.white;
			}

			if (TapToRotate != null)
			{
				TapToRotate.color = Color.white;
			}

			tips.color = Color.white;
		}
		else
		{
			if (dragItToHere != null)
			{
				dragItToHere.color = Color.black;
			}

			if (TapToRotate != null)
			{
				TapToRotate.color = Color.black;
			}  

			tips.color = Color.black;
		}
	}

	public void ChangeSkin() {
		selectedSkinIndex = selectedSkinIndex == 0 ? 1 : 0;

		PlayerPrefs.SetInt(PrefsSelectedSkinIndex, selectedSkinIndex);

		GetComponent<Camera>().backgroundColor = SelectedSkinData.baseColor;

		CallOnSkin();
	}

	void CallOnSkin() {
		// Behaviours remove themselves from the list in OnDestroy, so only live ones are called
		// here.
		foreach(SkinBehaviour skinBehaviour in SkinBehaviours) {
			skinBehaviour.OnSkin();
		}
	}
}
