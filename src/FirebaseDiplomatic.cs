using UnityEngine;

using Firebase;

public class FirebaseDiplomatic : MonoBehaviour {
	private Firebase.FirebaseApp app;
	private bool firebaseAvailable = false;

	private GameObject bifurcador;
	private string typeOfGame;

	void Awake () {
		bifurcador = GameObject.Find("Bifurcador");
		// Needs an object named "Bifurcador" with a Bifurcador component in the scene, or this
		// throws.
		typeOfGame = bifurcador.GetComponent<Bifurcador>().typeOfGame;
	}

	// Use this for initialization
	void Start () {
		// onDependencyCheck runs as a continuation, not necessarily on the main thread.
		Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(onDependencyCheck);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void userEnterMainMenu() {
		// Any value other than "M" is reported as the "T" mode.
		if (typeOfGame == "M") {
			SA_Singleton <AndroidGoogleAnalytics>.instance.SendView ("M-Main Menu");
		} else {
			SA_Singleton <AndroidGoogleAnalytics>.instance.SendView ("T-Main Menu");
		}
    }

    void onDependencyCheck(System.Threading.Tasks.Task<Firebase.DependencyStatus> task) {
			// task.Result throws if the dependency check itself failed.
			Firebase.DependencyStatus dependencyStatus = task.Result;
			if (dependencyStatus == Firebase.DependencyStatus.Available) {
		    app = Firebase.FirebaseApp.DefaultInstance;
				// Set a flag here for indicating that Firebase is ready to use by your
				// application.
				firebaseAvailable = true;
			}else {
				UnityEngine.Debug.LogError(System.String.Format(
					"Could not resolve all Firebase dependencies: {0}", dependencyStatus));
				// Firebase Unity SDK is not safe to use here.
				firebaseAvailable = false;
			}
		}


}
