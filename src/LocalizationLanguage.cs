using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's sentences in the device's language, read from Resources/Localization, one "key=sentence"
/// a line. Every scene carries it on its Main Camera; Awake fills it so that every Start finds it.
/// </summary>
public class LocalizationLanguage : MonoBehaviour {

	public string lang;
	public Dictionary<string, string> localizationPairs = new Dictionary<string, string>();

	void Awake () {
		lang = Application.systemLanguage.ToString();
		TextAsset texts = Resources.Load("Localization/" + lang, typeof(TextAsset)) as TextAsset;

		// A language with no texts falls back to English.
		if (texts == null) {
			lang = "English";
			texts = Resources.Load("Localization/English", typeof(TextAsset)) as TextAsset;
		}
		PlayerPrefs.SetString("lang", lang);

		foreach (string line in texts.text.Split('\n')) {
			int separator = line.IndexOf('=');
			if (separator > 0) {
				localizationPairs[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}
	}

	public string getSentence(string key) {
		return localizationPairs[key];
	}
}
