/*
 * Empty MonoBehaviour; its Start and Update callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarterPackButton : MonoBehaviour {

   
    void Start () {
	    
	}
	
	void Update () {
	
	}
}
