/*
 * Replaces this label's text with its localized string from the main camera.
 */
using UnityEngine;

public class GalleryLabelLocalization : MonoBehaviour {

	// Use this for initialization
	void Start () {
		LocalizationLanguage lang = Camera.main.GetComponent<LocalizationLanguage>();
		GetComponent<UnityEngine.UI.Text> ().text = lang.localizationPairs ["esto_no_se_puede_saber"];
	}


}
