/*
 * Controls the menu's music cell and its plus and minus cells. click toggles the whole control.
 * While it is on, touches on the plus or minus cell step through song indexes 0 to
 * MAX_NUM_SONGS-1, where 0 means silence. The index is saved under the song key when the control
 * turns off and read back on Start and turnOn. Turning on makes the three rigidbodies kinematic
 * and tweens the cells to their targets; turning off hands them back to physics and kills those
 * tweens.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System;

public class musicaOnOff_behaviour : MonoBehaviour {
	public GameObject celulaMas;
	public GameObject celulaMenos;
	
	public GameObject plano_mas;
	public GameObject plano_menos;
	public GameObject plano_musica;
	
	public GameObject mas_position;
	public GameObject menos_position;
	public GameObject music_position;
	
	public Material musicOn;
	public Material musicOff;
	
	/// <summary>
	/// MenuController reads this to switch music off before other toggles and screen changes.
	/// </summary>
	public bool on = true;
	
	private RaycastHit hit;

	public bool aaa;
	
	private Tweener t1,t2,t3;
	
	public AudioClip song1;
	public AudioClip song2;
	public AudioClip song3;
	
	public int song;

	/// <summary>
	/// playSong plays a clip for indexes 1 to 3 and silence for 0.
	/// </summary>
	public int MAX_NUM_SONGS = 4;

	/// <summary>
	/// Debounce flag: false for 0.3 s after each step so one touch does not skip several songs.
	/// </summary>
	private bool clickableAgain = true;

	// Use this for initialization
	void Start () {
		
		song = PlayerPrefs.GetInt("song",0);

		if (song == 0)
						plano_musica.GetComponent<Renderer> ().material = musicOff;
				else
						plano_musica.GetComponent<Renderer> ().material = musicOn;

	}
	
	// Update is called once per frame
	void Update () {
		// Reacts to a touch in any phase, so a held finger steps again every 0.3 s.
		if (Input.touchCount > 0 && on && clickableAgain){
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out hit,1000))
			{
				if(hit.collider.gameObject.tag.Equals("celula+")){
					song ++;

					// With 4 songs, plus from 3 wraps to 0 (silence) and minus from 0 wraps to 3.
					if (song >= MAX_NUM_SONGS){
						song = 0;
					}
					
					playSong(song);
					
					clickableAgain =false;
					StartCoroutine("ClickableAgain");
				}else{
					if(hit.collider.gameObject.tag.Equals("celula-")){
						song --;

						if(song <0){
							song = MAX_NUM_SONGS-1;
						}

						playSong(song);
						
						clickableAgain =false;
						StartCoroutine("ClickableAgain");
					}
				}
			}
		}
	}


	private IEnumerator ClickableAgain(){
		yield return new WaitForSeconds(0.3f);
		clickableAgain = true;
	}
	
	public void click(){
		if(on){
			turnOff();
		}else{
			turnOn();
		}
	}

	private void turnOff(){
		on = false;
		turnOnOffControls(false);
		
		Camera.main.GetComponent<AudioSource>().Stop();
		PlayerPrefs.SetInt("song",song);
		
		// The null checks skip tweens that were never created, as before the first turnOn.
		t1?.Kill();
		t2?.Kill();
		t3?.Kill();
		
	}

	private void turnOn(){
		on = true;
		turnOnOffControls(true);
		
		move2Targets();
		
		song= PlayerPrefs.GetInt("song",0);

		playSong(song);
	}
	
	private void turnOnOffControls(bool onOff){
		plano_mas.SetActive(onOff);
		plano_menos.SetActive(onOff);
		
		// Kinematic while on, so physics stops acting on the cells while the tweens place them;
		// off returns them to physics.
		celulaMas.GetComponent<Rigidbody>().isKinematic = onOff;
		celulaMenos.GetComponent<Rigidbody>().isKinematic = onOff;
		GetComponent<Rigidbody>().isKinematic = onOff;
	}

	private void move2Targets(){
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		// One parms object serves all three tweens, with position set again before each To call;
		// each cell takes a random 1 to 2 seconds.
		parms.Prop("position",mas_position.transform.position);
		
		t1 = Holoville.HOTween.HOTween.To(celulaMas.transform,UnityEngine.Random.Range(1f,2f),parms);
		
		parms.Prop("position",menos_position.transform.position);
		
		t2 = Holoville.HOTween.HOTween.To(celulaMenos.transform,UnityEngine.Random.Range(1f,2f),parms);
		
		parms.Prop("position",music_position.transform.position);

		t3 = Holoville.HOTween.HOTween.To(transform,UnityEngine.Random.Range(1f,2f),parms);
	
	}

	/// <summary>
	/// Shows the off material for 0 and the on material otherwise. It stops any sound on the main
	/// camera's AudioSource, then plays the chosen clip once at full volume.
	/// </summary>
	private void playSong(int song){
						if (song == 0)
								plano_musica.GetComponent<Renderer> ().material = musicOff;
						else
								plano_musica.GetComponent<Renderer> ().material = musicOn;

						Camera.main.GetComponent<AudioSource> ().Stop ();

						switch (song) {
						case 0:
								Camera.main.GetComponent<AudioSource> ().Stop ();
								break;

						case 1:
								Camera.main.GetComponent<AudioSource> ().PlayOneShot (song1, 1f);
								break;

						case 2:
								Camera.main.GetComponent<AudioSource> ().PlayOneShot (song2, 1f);
								break;

						case 3: 
								Camera.main.GetComponent<AudioSource> ().PlayOneShot (song3, 1f);
								break;
						}
	}
}
