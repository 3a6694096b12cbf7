/*
 * Spins the object each frame by speedX, speedY and speedZ degrees per second about its local
 * axes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;

public class RandomRotatiosnCell : MonoBehaviour {
	public float speed = 0.5f;
	public float minTime = 0.2f;
	public float maxTime = 3.0f;

	public float randX;
	public float randY;
	public float randZ;

	public float speedX;
	public float speedY;
	public float speedZ;

	private Vector3 destiny;

	private Holoville.HOTween.Tweener mov;

	private Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(Time.deltaTime * speedX, Time.deltaTime * speedY, Time.deltaTime * speedZ));
	}

	/// <summary>
	/// Rerolls each speed between 0 and its rand bound, then holds it for a random minTime to
	/// maxTime seconds.
	/// </summary>
	private IEnumerator getDestiny(){
		while(true){

			speedX = Random.Range(0,randX);
			speedY = Random.Range(0,randY);
			speedZ = Random.Range(0,randZ);

			yield return new WaitForSeconds(Random.Range(minTime,maxTime));
		}
	}

	/// <summary>
	/// Tweens the Euler angles forward by random amounts within the rand bounds over speed seconds,
	/// then calls itself on completion, so once started the rotations chain without end.
	/// </summary>
	private void changeDestiny(){
		parms.Prop("eulerAngles", new Vector3(transform.eulerAngles.x + Random.Range(0,randX), transform.eulerAngles.y + Random.Range(0,randY), transform.eulerAngles.z + Random.Range(0,randZ)));
		
		parms.OnComplete(new TweenDelegate.TweenCallback(this.changeDestiny));
		parms.Ease(Holoville.HOTween.EaseType.Linear);
		
		Holoville.HOTween.HOTween.To(transform,speed,parms);
	}
}
