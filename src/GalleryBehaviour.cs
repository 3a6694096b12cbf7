/*
 * Reads the game type from the persistent Bifurcador and shows the matching gallery; any value
 * other than "M" shows the T gallery.
 */
using UnityEngine;

public class GalleryBehaviour : MonoBehaviour {

	private string typeOfGame;

	private GameObject bifurcador;

	public GameObject galeriaM, galeriaT;

	

	// Use this for initialization
	void Awake () {

		bifurcador = GameObject.Find("Bifurcador");
		typeOfGame = bifurcador.GetComponent<Bifurcador>().typeOfGame;
			
		if (typeOfGame == "M") {
			galeriaM.SetActive (true);
		} else {
			galeriaT.SetActive (true);
		}

	}

	public void go2Menu() {
		Application.LoadLevel ("MenuPrincipal");
	}
}
