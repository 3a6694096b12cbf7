/*
 * Waits timeDelay seconds after start, first wiping all PlayerPrefs when reset is set, then loads
 * the MenuPrincipal scene.
 */
using UnityEngine;
using System.Collections;

public class loadNextScene : MonoBehaviour {
	public bool reset = false;
	public float timeDelay = 1.0f;

	void Start () {
		if (reset) {
			PlayerPrefs.DeleteAll();
		}
		StartCoroutine("loadNextLevel");
	}
	IEnumerator loadNextLevel() {
		yield return new WaitForSeconds(timeDelay);
		Application.LoadLevel("MenuPrincipal");
	}

}
