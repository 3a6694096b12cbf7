/*
 * Toggles a "notifications" setting saved in PlayerPrefs (1 on, 0 off) and shows it by swapping
 * the plano material.
 */
using UnityEngine;

public class notificacionOnOff_behaviour : MonoBehaviour {
	public GameObject plano;
	public Material matOn, matOff;
	public bool on = true;
	// Use this for initialization
	void Start () {
		// A missing key reads as 1, so only a saved 0 switches off; otherwise plano keeps its
		// scene material.
		if(PlayerPrefs.GetInt ("notifications", 1) == 0){
			on = false;
			plano.GetComponent<Renderer>().material = matOff;
		}
	}
	
	public void click(){
		if(on == true){
			on = false;
			plano.GetComponent<Renderer>().material = matOff;
			PlayerPrefs.SetInt ("notifications", 0);
		} else {
			on = true;
			plano.GetComponent<Renderer>().material = matOn;
			PlayerPrefs.SetInt ("notifications", 1);
		}
	}
}
