using UnityEngine;
using Holoville.HOTween;

public class CameraMoveScript : MonoBehaviour {

	/*
	STATE 0-> is waiting to change view
	STATE 1-> is change view state
	Used for Input screen touches
	*/
	public int STATE;
	/// <summary>
	/// Duration in seconds of each left-to-right camera pan.
	/// </summary>
	public float speed = 1.5f;
	public float fackeSpeedTime = 1f;
	// Use this for initialization
	void Start () {
		transform.position = new Vector3(-2.5f, 2f, -10);
		checkView(0);
		
	}
	
	// Update is called once per frame
	void Update () {
		print(fackeSpeedTime);
		// Holding the mouse or touch during a pan runs the whole game at half speed, and releasing,
		// even after the pan, restores normal time. The 0.3 floor never triggers because 0.5 was just
		// assigned.
		if(STATE == 1){
			if (Input.GetMouseButtonDown(0)) {
				fackeSpeedTime = 0.5f;
				if(fackeSpeedTime <= 0.3){
					fackeSpeedTime = 0.3f;
				}
				Time.timeScale = fackeSpeedTime;
			}
		}
		if (Input.GetMouseButtonUp(0)) {
			fackeSpeedTime = 1;
			Time.timeScale = fackeSpeedTime;
		}
	}
	/// <summary>
	/// Jumps the camera to x = -2.5 on the sample row for pos (y = 2, 0 or -2) and pans linearly to
	/// x = 2.5. Any other pos only sets the completion callback, so no position changes.
	/// </summary>
	public void checkView(int pos){
		STATE = 1;
		TweenParms param=new TweenParms();
		
		switch(pos){
		case 0:
			//first sample
			transform.position = new Vector3(-2.5f, 2.0f,-10);
			param.Prop("position", new Vector3(2.5f, 2.0f,-10));
			break;
		case 1:
			//second sample
			transform.position = new Vector3(-2.5f, 0f,-10);
			param.Prop("position", new Vector3(2.5f, 0f,-10));
			break;
		case 2:
			//third sample
			transform.position = new Vector3(-2.5f, -2f,-10);
			param.Prop("position", new Vector3(2.5f, -2f,-10));
			break;
		}
		param.OnComplete(cameraDone);
		param.Ease(EaseType.Linear);
		HOTween.To(transform, speed, param);
	}
	/// <summary>
	/// The tour is over, so presses stop slowing time and the option buttons come back.
	/// </summary>
	void cameraDone(){
		STATE = 0;
		GetComponent<MainBehaviour>().showButtons();


	}
}
