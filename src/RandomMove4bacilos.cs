/*
 * While the object is active, applies a random impulse every 0.3 to 1 s, each axis within plus or
 * minus force.
 */
using UnityEngine;
using System.Collections;

public class RandomMove4bacilos : MonoBehaviour {
	public float force;

	// Use this for initialization
	void Start () {

		startRandomMove ();
	}

	public void startRandomMove () {

		StartCoroutine ("move");

	}

	IEnumerator move () {
		while (gameObject.activeSelf) {
			yield return new WaitForSeconds(Random.Range(.3f, 1f));

			GetComponent<Rigidbody>().AddForce (Random.Range(-force,force), Random.Range(-force,force), Random.Range(-force,force), ForceMode.Impulse);
		}
	}
}
