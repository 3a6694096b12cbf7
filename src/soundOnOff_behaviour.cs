/*
 * Toggles sound, stored as the PlayerPrefs float volumen (1 on, 0 off), and swaps the plane's
 * material to match.
 */
using UnityEngine;

public class soundOnOff_behaviour : MonoBehaviour {
	
	public GameObject plano;

	public Material matOn;
	public Material matOff;
	
	
	public bool on=true;

	void Start () {
		
		// A missing key defaults to 1, so only a stored 0 starts muted.
		if(PlayerPrefs.GetFloat("volumen",1F)==0F){
			on=false;
			plano.GetComponent<Renderer>().material=matOff;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void click(){
		if (on==true){
			on=false;
			plano.GetComponent<Renderer>().material=matOff;
			PlayerPrefs.SetFloat("volumen",0F);
		}else{
			on=true;
			plano.GetComponent<Renderer>().material=matOn;
			PlayerPrefs.SetFloat("volumen",1F);
		}
	}
	
	
}
