/*
 * On start, picks a sprite name from one of two arrays by the GUIController level and loads that
 * sprite from Resources under Imagenes.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour{
	public string[] malariaSprites;
	public string[] tuberSprites;

    private Sprite Sprites;

    void Start() {
 		string spriteName;
 		int levelOfTheGame = Camera.main.GetComponent<GUIController>().level;
		if(Camera.main.GetComponent<GUIController>().typeOfGame == "M"){
			// The modulo wraps any level into the array; for example, level 7 with three names
			// picks index 1.
			spriteName = malariaSprites[levelOfTheGame%malariaSprites.Length];
		}else{
			spriteName = tuberSprites[levelOfTheGame%tuberSprites.Length];
		}
		print(spriteName);
		print(Camera.main.GetComponent<GUIController>().typeOfGame);
	    GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/"+spriteName, typeof(Sprite)) as Sprite;
    }
}
