// A plain stand-in for the Android analytics plug-in, written from the scripts' calls only: each
// screen view sent is printed.
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
	static T inst;

	public static T instance {
		get {
			if (inst == null) {
				inst = new T();
			}
			return inst;
		}
	}
}

public class AndroidGoogleAnalytics
{
	public void SendView(string name) {
		Engine.Say("analytics view: " + name);
	}
}
