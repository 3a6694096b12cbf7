using UnityEngine;
using System.Collections;

/// <summary>
/// Checks the connection by requesting url. While a check runs resultAvailable is false; when the
/// request ends, inetAvailable says whether it succeeded.
/// </summary>
public class InternetChecker : MonoBehaviour {

	public string url;
	public bool resultAvailable = false;
	public bool inetAvailable = false;

	public void launchInterntCheck() {
		resultAvailable = false;
		StartCoroutine(check());
	}

	IEnumerator check() {
		WWW www = new WWW(url);
		yield return www;
		inetAvailable = string.IsNullOrEmpty(www.error);
		resultAvailable = true;
	}
}
