/*
 * Each frame after movement, sets this image's scale and tilt from its distance to center as a
 * fraction of screen width, through two curves. Start picks the random base tilt the angle curve
 * scales.
 */
using UnityEngine;

public class GalleryImageBehaviour : MonoBehaviour {

	public GameObject center;
	public AnimationCurve animCurve;
	public AnimationCurve angleAnimationCurve;

	private int rotation;

	public int maxRandomRotation = 10;

	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes the upper bound: with 10, the tilt is between -10 and 9.
		rotation = Random.Range (maxRandomRotation * -1, maxRandomRotation);
		GetComponent<RectTransform>().eulerAngles = new Vector3 (0, 0, rotation);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		transform.localScale = new Vector3 (animCurve.Evaluate (Vector3.Distance(transform.position, center.transform.position) / Screen.width),
			                                 animCurve.Evaluate (Vector3.Distance(transform.position, center.transform.position) / Screen.width),
											 transform.localScale.z);

		GetComponent<RectTransform>().eulerAngles = new Vector3 (0, 0, rotation * angleAnimationCurve.Evaluate (Vector3.Distance(transform.position, center.transform.position) / Screen.width));		
	}
}
