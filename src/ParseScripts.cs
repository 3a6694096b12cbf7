/*
 * Requests text from a remote endpoint, stores it with a trailing double underscore as the IP
 * field of the current Parse installation, then saves asynchronously.
 */
using UnityEngine;
using System.Collections;
using Parse;

public class ParseScripts : MonoBehaviour 
{
	private string unityID;
	private string lang;

	System.Collections.IEnumerator getUserParameters()
	{
		WWW www= new WWW("http://203.0.113.10/ip");
		yield return www;
		
		ParseInstallation installation = ParseInstallation.CurrentInstallation;
		string aa=installation.Get<string>("lang");
		
		aa=installation.Get<string>("unityId");
		installation["IP"] = www.text+"__";
		installation.SaveAsync();
		
	}
}
