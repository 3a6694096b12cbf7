/*
 * Nudges the object's rigidbody with random horizontal impulses, up to force on X and Z, every 0.3
 * to 1 seconds. Deactivation ends the loop, so MenuController restarts it after reactivating a
 * cell.
 */
using UnityEngine;
using System.Collections;

public class RandomMove : MonoBehaviour {
	public float force;

	// Use this for initialization
	void Start () {
		startRandomMove();
	}

	public void startRandomMove(){
		StartCoroutine("move");
	}

	private IEnumerator move(){
		while(gameObject.activeSelf){
			yield return new WaitForSeconds(Random.Range(0.3f,1f));
			GetComponent<Rigidbody>().AddForce(Random.Range(-force,force),0,Random.Range(-force,force),ForceMode.Impulse);
		}
	}
}
