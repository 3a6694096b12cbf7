/*
 * Pushes the object upward once at start and destroys it on its first 2D collision.
 */
using UnityEngine;

public class graciasController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0,4000));
	}

	public void OnCollisionEnter2D()
	{
		Destroy(gameObject);
	}
}
