using UnityEngine;

public class MainBehaviour : MonoBehaviour {
	public GameObject botones;
	public int cameraState = 0;//cam state to poosition idex
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void showButtons(){
		botones.SetActive(true);
	}
	public void hideButtons(){
		botones.SetActive(false);
	}
	/// <summary>
	/// Cycles the camera through sample rows 0, 1, 2 and back to 0. The buttons stay hidden until
	/// the pan completes.
	/// </summary>
	public void botonOpcion(){//asignar al boton que cambie la posicion
		hideButtons();
		cameraState++;
		if(cameraState >= 3){
			cameraState = 0;
		}

		GetComponent<CameraMoveScript>().checkView(cameraState);


	}

}
