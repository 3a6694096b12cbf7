/*
 * On Awake, reads typeOfGame from the Bifurcador component on the object named Bifurcador. It
 * activates parseMalaria for "M" and parseTuberSpot for "T"; any other value activates neither.
 */
using UnityEngine;
using Parse;

public class ParseBifurcador : MonoBehaviour {
	
	public GameObject parseMalaria;
	public GameObject parseTuberSpot;


	void Awake () 
	{
		GameObject bifurcador=GameObject.Find ("Bifurcador");
		string typeOfGame= bifurcador.GetComponent<Bifurcador>().typeOfGame;
		
		
		if (typeOfGame=="M")
		{
			parseMalaria.gameObject.SetActive(true);
		}
		else if(typeOfGame=="T")
		{
			parseTuberSpot.gameObject.SetActive(true);
		}
		
		
	}
}
