/*
 * Gives each object a random sprite from res.sprites at start and shifts its position by a random
 * amount on x and y. The z coordinate stays the same.
 */
using UnityEngine;
using System;


public class BaciloController : MonoBehaviour
{
	public Resources res;

    [System.Serializable]
	public class Resources
    {
       public Sprite[] sprites;
	}

	public static System.Random rand = new System.Random();
	public float offset = 1;

	void Start()
	{
		//provocar que cada baciloide sea aleatoriamente una de las clases disponibles
		GetComponent<SpriteRenderer>().sprite = res.sprites[rand.Next(res.sprites.Length)];
		// Each of x and y moves by its own uniform amount in [-offset, offset]. With offset 1, a
		// start x of 5 ends somewhere from 4 to 6.
		transform.position = new Vector3(transform.position.x + UnityEngine.Random.Range(-offset, offset), transform.position.y + UnityEngine.Random.Range(-offset, offset), transform.position.z);
	}
}
