/*
 * Connects a sound or music toggle button to the SoundManager on the Canvas. Each press flips the
 * chosen mute flag, and Refresh then shows either the on image or the off image.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour {
	public GameObject soundOnImage;
	public GameObject soundOffImage;
	public bool isMusic;

	SoundManager soundManager;

	void Awake () {
		soundManager = GameObject.Find("Canvas").GetComponent<SoundManager>();
	}

	/// <summary>
	/// Start runs after every Awake in the scene, so SoundManager has already loaded the saved
	/// flags that Refresh reads here.
	/// </summary>
	void Start () {
		Refresh();
	}

	public void OnValueChanged(){
		if(isMusic){
			soundManager.MusicMute = !soundManager.MusicMute;
		}else{
			soundManager.SoundMute = !soundManager.SoundMute;
		}

		Refresh();
	}

	private void Refresh(){
		if(isMusic){
			soundOnImage.SetActive(!soundManager.MusicMute);
			soundOffImage.SetActive(soundManager.MusicMute);
		}else{
			soundOnImage.SetActive(!soundManager.SoundMute);
			soundOffImage.SetActive(soundManager.SoundMute);
		}

	}

}
