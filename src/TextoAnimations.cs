/*
 * Cross-fades the text's alpha over 0.5 s: up to 1 to show it, down to 0.01 to hide it. vivo
 * starts false and makes repeated calls no-ops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TextoAnimations : MonoBehaviour {


	private bool vivo;


	public void aparece(){
		if (vivo == true)
			return;

		GetComponent<Text> ().CrossFadeAlpha (1, 0.5f, false);
		vivo = true;

	}
	public void desaparece(){
		if (vivo == false)
			return;

		GetComponent<Text> ().CrossFadeAlpha (0.01f, 0.5f, false);
		vivo = false;
	}


	IEnumerator tatequieto()
	{
		yield return new WaitForSeconds(0.6f);
		GetComponent<RectTransform>().Rotate(new Vector3(0,0,0));
	}

	IEnumerator byebye()
	{

		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}
}
