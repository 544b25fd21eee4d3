/*
 * Keeps the attached Button clickable only while InternetChecker reports a connection, checking
 * again on enable and on pause changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonInternetCheck : MonoBehaviour
{

	private void OnEnable () {
		Check ();
	}
	
	private void OnApplicationPause (bool pauseStatus) {
		Check ();
	}

	private void Check () {
		gameObject.GetComponent<Button> ().interactable = InternetChecker.Status ();
	}
}
