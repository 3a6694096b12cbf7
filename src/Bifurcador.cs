/*
 * Survives scene loads so later scenes can read the chosen game type.
 */
using UnityEngine;

public class Bifurcador : MonoBehaviour {

	[Tooltip(" 'M' for Malaria, 'T' for Tubercolosis, without quotes")]
	public string typeOfGame = "M";

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (this);
	}
}
