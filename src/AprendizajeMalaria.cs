/*
 * Runs a tutorial as a numbered sequence of steps. The integer state selects what ChangeState
 * shows: panels are switched on or off, texts fade, and the stage and answer buttons are moved
 * with HOTween tweens. The player moves forward either by tapping continue (continueNextState) or
 * by giving a right answer, which starts nextStateWithDelay. A wrong answer flashes a feedback
 * image and changes the hint, but the step stays the same. Delayed coroutines store the step they
 * were started in and do nothing if the player has already moved on. The last step saves a
 * PlayerPrefs flag and loads the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Holoville.HOTween;

public class AprendizajeMalaria : MonoBehaviour {

	public GameObject bacilo1, bacilo2, bacilo3, baciloAdivina1, baciloAdivina2, baciloA, baciloB, baciloC, baciloD;
	public GameObject guarrato1, guarrato2,guarratoAdivina1,guarratoAdivina2;
	public GameObject icons4Menu2Gallery;
	public GameObject no_reco1,no_reco2;
	public GameObject gallery;
	public Image fase1,fase3;
	public Canvas fase2,fase4;
	public Text textIntro, textIntro2, text2_1, text2_2, text2_3, text2_4, textAcierto, textAcierto_fase4, textError, textMuyBienPuedesJugar, textAprendeACalcular1, textAprendeACalcular2, textBacilo, textGuarrato;

	public int FIRST_LEVEL_WITH_FASE3=3;
	/// <summary>
	/// Current tutorial step, from 0 to 9. It is only raised by continueNextState; any value above
	/// 9 matches no case in ChangeState.
	/// </summary>
	public int state;
	public Image botonesJuego, pieMenu,iconoTap2Conitnue;
	/// <summary>
	/// Which answer button is right for the item on screen: true for the parasite button, false for
	/// the other one. Set in steps 3 to 6.
	/// </summary>
	public bool isBacilo;
	public Button b1,b2,b5,b10,tap2continue,botonBacilo,botonGuarrato;
	/// <summary>
	/// The count answer; each count button is right only when its number equals this value.
	/// </summary>
	public int numBacilos;
	/// <summary>
	/// Degrees added to the button's z rotation on each half of the shake.
	/// </summary>
	public float errorShakeOffset = 0.3f;
	public GameObject escenarioMovil;
	public Image imgBien, imgMal;

	private LocalizationLanguage lang;

	private GameObject bifurcador;





	// Use this for initialization
	void Awake () {
		bifurcador = GameObject.Find ("Bifurcador");

		// Awake runs step 0 before Start has loaded lang, so step 0 must not read localized
		// strings.
		state = 0;

		ChangeState();

	}


	// Use this for initialization
	void Start () {
		
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("M-Tutorial");

		// Later steps (4, 5, 6 and the wrong-answer hint) read more keys from this same table.
		lang = Camera.main.GetComponent<LocalizationLanguage> ();
		textIntro.text = lang.localizationPairs ["tutorial_1"];
		textIntro2.text = lang.localizationPairs ["tutorial_2"];
		text2_1.text = lang.localizationPairs ["tutorial_3"];
		text2_2.text = lang.localizationPairs ["tutorial_4"];
		text2_3.text = lang.localizationPairs ["tutorial_6"];
		text2_4.text = lang.localizationPairs ["tutorial_18"];
		textBacilo.text = lang.localizationPairs ["parasite"];
		textGuarrato.text = lang.localizationPairs ["luecocito"];
		textMuyBienPuedesJugar.text = lang.localizationPairs ["tutorial_12"];
		textAprendeACalcular1.text = lang.localizationPairs ["tutorial_13"];
		textAprendeACalcular2.text = lang.localizationPairs ["tutorial_11"];
	}

	void Update(){
		

		// Back or Escape leaves at any step, and the tutorial-seen flag is not saved.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("MenuPrincipal");
		}
	}
		

	void ChangeState(){
		// Positions are read when each step begins. Step 3 moves the buttons 10 units away and
		// tweens them back to these values, so they must be at rest when step 3 starts. Step 7
		// sends them 20 units past these values.
		Vector3 posBacilo = botonBacilo.transform.position;
		Vector3 posGuarrato = botonGuarrato.transform.position;

		switch (state) {
		case 0:
			fase1.gameObject.SetActive (true);


			StartCoroutine (showTap2ContinueWithDelay (0, 2.5f));

			break;
		case 1:
			fase1.gameObject.SetActive (false);
			fase2.gameObject.SetActive (true);

			StartCoroutine ( fadeIn (text2_1, 0.5f, 1));
			StartCoroutine (showTap2ContinueWithDelay (1, 4f));
			break;
		case 2:
			StartCoroutine ( fadeIn (text2_1, 0.5f, 0));
			StartCoroutine ( fadeIn (text2_2, 0.5f, 1));
			HOTween.To(escenarioMovil.transform,1f,new TweenParms().Prop("position",new Vector3(-1.46f,0f,15f)).Ease(EaseType.EaseInOutCubic));

			StartCoroutine (showTap2ContinueWithDelay (2, 4f));
			break;
		case 3:
			// During steps 3 to 6 only right answers move the tutorial on, so the continue button
			// is hidden. Step 7 shows it again.
			tap2continue.gameObject.SetActive (false);

			StartCoroutine ( fadeIn (text2_2, 0.5f, 0));
			StartCoroutine ( fadeIn (text2_3, 0.5f, 1));
			HOTween.To(escenarioMovil.transform,1f,new TweenParms().Prop("position",new Vector3(-1.46f,2.2f,15f)).Ease(EaseType.EaseInOutCubic));

			botonBacilo.transform.position = posBacilo + new Vector3(0,-10, 0f);
			botonBacilo.gameObject.SetActive(true);
			HOTween.To(botonBacilo.transform,1f,new TweenParms().Prop("position",posBacilo).Ease(EaseType.EaseInOutCubic));

			botonGuarrato.transform.position = posGuarrato + new Vector3(0,10, 0f);
			botonGuarrato.gameObject.SetActive(true);
			HOTween.To(botonGuarrato.transform,1f,new TweenParms().Prop("position",posGuarrato).Ease(EaseType.EaseInOutCubic));

			// The quiz order is: step 3 parasite, steps 4 and 5 the other cell type, step 6
			// parasite.
			isBacilo = true;
			baciloAdivina1.gameObject.SetActive (true);
			break;
		case 4:
			text2_3.text = lang.localizationPairs["tutorial_8"];

			isBacilo = false;
			baciloAdivina1.gameObject.SetActive (false);
			guarratoAdivina1.gameObject.SetActive (true);
			break;
		case 5:
			text2_3.text = lang.localizationPairs["tutorial_7"];

			isBacilo = false;
			guarratoAdivina1.gameObject.SetActive (false);
			guarratoAdivina2.gameObject.SetActive (true);
			break;
		case 6:
			guarratoAdivina2.gameObject.SetActive (false);
			baciloAdivina2.gameObject.SetActive (true);
			text2_3.text = lang.localizationPairs["tutorial_10"];


			isBacilo = true;
			break;
		case 7:
			HOTween.To(botonBacilo.transform,2f,new TweenParms().Prop("position",posBacilo + new Vector3(0,-20, 0f)).Ease(EaseType.EaseInOutCubic));
			HOTween.To(botonGuarrato.transform,2f,new TweenParms().Prop("position",posGuarrato + new Vector3(0,20, 0f)).Ease(EaseType.EaseInOutCubic));

			tap2continue.gameObject.SetActive (true);
			StartCoroutine ( fadeIn (text2_3, 0.5f, 0));
			StartCoroutine ( fadeIn (text2_4, 0.5f, 1));
			icons4Menu2Gallery.gameObject.SetActive (true);

			StartCoroutine (showTap2ContinueWithDelay (7, 2.5f));
			break;
		case 8:
			gallery.gameObject.SetActive (false);
			icons4Menu2Gallery.gameObject.SetActive (false);

			StartCoroutine ( fadeIn (text2_4, 0.5f, 0));
			StartCoroutine ( fadeIn (textMuyBienPuedesJugar, 0.5f, 1));

			StartCoroutine (showTap2ContinueWithDelay (8, 2.5f));

			break;
		case 9:
			

			// Saved before the scene load so that returning later can skip this part of the
			// tutorial.
			PlayerPrefs.SetInt ("primeraParteTutorialVisto", 1);
			Application.LoadLevel("malariaspot1");


			break;
		}

	}





	/// <summary>
	/// Turns the prompt off before ChangeState, because the new step may start its own prompt
	/// coroutine.
	/// </summary>
	public void continueNextState(){
		state++;
		iconoTap2Conitnue.GetComponent<tap2continueMovement>().off();
		ChangeState ();
	}



	public void haElegidoBacilo(){
		if (isBacilo) {
			// Quick repeated right taps start more than one delay coroutine, but only the first
			// one changes the step.
			StartCoroutine ("nextStateWithDelay");
			StartCoroutine ( fadeIn (imgBien));
		} else {
			StartCoroutine ( fadeIn (imgMal));
			// A wrong choice keeps the current step and replaces the hint with the error text.
			text2_3.text = lang.localizationPairs["tutorial_9"];
		}

	}


	public void haElegidoGuarrato(){
		if (!isBacilo) {
			StartCoroutine ("nextStateWithDelay");
			StartCoroutine ( fadeIn (imgBien));
		} else {
			StartCoroutine ( fadeIn (imgMal));
			text2_3.text = lang.localizationPairs["tutorial_9"];
		}

	}


	public void haElegido1(){
		// Example: if numBacilos is 5, tapping 2 shakes b2 and disables it, while tapping 5 moves
		// on after 1 s.
		if (numBacilos == 1) {
			textAcierto_fase4.gameObject.SetActive (true);
			StartCoroutine ("nextStateWithDelay");
			StartCoroutine ( fadeIn (imgBien));
		} else {
			shakeButton (b1);
			b1.GetComponent<Button> ().interactable = false;
		}
	}

	public void haElegido2(){
		if (numBacilos == 2) {
			textAcierto_fase4.gameObject.SetActive (true);
			StartCoroutine ("nextStateWithDelay");
			StartCoroutine ( fadeIn (imgBien));
		} else {
			shakeButton (b2);
			b2.GetComponent<Button> ().interactable = false;
		}
	}

	public void haElegido5(){
		if (numBacilos == 5) {
			textAcierto_fase4.gameObject.SetActive (true);
			StartCoroutine ("nextStateWithDelay");
			StartCoroutine ( fadeIn (imgBien));
		} else {
			shakeButton (b5);
			b5.GetComponent<Button> ().interactable = false;
		}
	}

	public void haElegido10(){
		if (numBacilos == 10) {
			textAcierto_fase4.gameObject.SetActive (true);
			StartCoroutine ("nextStateWithDelay");
			StartCoroutine ( fadeIn (imgBien));
		} else {
			shakeButton (b10);
			b10.GetComponent<Button> ().interactable = false;
		}
	}



	//SACUDES LOS BOTONES 
	private void shakeButton(Button boton){
		// Tweens the z rotation to the current angle plus errorShakeOffset (false means an
		// absolute target) over 0.1 s. It yoyos 8 times, about 0.8 s in all, and the even loop
		// count ends the button back at its start angle.
		HOTween.To (boton.GetComponent<RectTransform> (), .1f, 
			new TweenParms ()
			.Prop ("eulerAngles", boton.GetComponent<RectTransform> ().eulerAngles +  new Vector3 (0, 0, errorShakeOffset), false)
			.Ease (EaseType.EaseInOutCubic) //aqui shake
			.Loops (8, LoopType.Yoyo));
	}


	private void reactivaBotones(){
		b1.GetComponent<Button> ().interactable = true;
		b2.GetComponent<Button> ().interactable = true;
		b5.GetComponent<Button> ().interactable = true;
		b10.GetComponent<Button> ().interactable = true;
	}



	IEnumerator nextStateWithDelay(){
		// Stores the step that was answered, so a later wake-up can tell whether something else
		// has already moved the tutorial on.
		int stateTapped = state;
		yield return new WaitForSeconds (1f);
		// If state has changed in the meantime, the wait is dropped. This keeps a second coroutine
		// from skipping a step.
		if (state != stateTapped) yield break;

		textAcierto.gameObject.SetActive (false);
		textError.gameObject.SetActive (false);
		textAcierto_fase4.gameObject.SetActive (false);

		continueNextState();
	}
		


	public void move2Center(Image go){
		go.gameObject.SetActive (true);

		TweenParms tp = new TweenParms ();
		// Keeps the vertical offsets and sets both horizontal offsets to 0. With EaseOutBack, the
		// image slides to its anchored spot and overshoots a little.
		tp.Prop ("offsetMin", new Vector2 (0, go.rectTransform.offsetMin.y));
		tp.Prop ("offsetMax", new Vector2 (0, go.rectTransform.offsetMax.y));
		tp.Ease (EaseType.EaseOutBack);
		HOTween.To (go.rectTransform, 1f, tp);




	}


	public void move2Left(Image go){
		go.gameObject.SetActive (true);

		TweenParms tp = new TweenParms ();
		// Same as move2Center, but it ends 200 units to the left of the anchored spot.
		tp.Prop ("offsetMin", new Vector2 (-200, go.rectTransform.offsetMin.y));
		tp.Prop ("offsetMax", new Vector2 (-200, go.rectTransform.offsetMax.y));
		tp.Ease (EaseType.EaseOutBack);
		HOTween.To (go.rectTransform, 1f, tp);
	}





	IEnumerator showTap2ContinueWithDelay(int launchAtState, float delay){
		yield return new WaitForSeconds (delay);
		// Example: in step 1 the prompt waits 4 s. If the player taps on before then, state is 2
		// and the step-1 prompt never shows.
		if(launchAtState == state) iconoTap2Conitnue.GetComponent<tap2continueMovement>().on();

	}





	/// <summary>
	/// Raises alpha from 0 in steps of 0.1 with a short wait between each, which gives about 11
	/// steps. It then holds for 0.4 s and fades back to 0. The explicit assignments after each loop
	/// remove float drift from adding 0.1 repeatedly.
	/// </summary>
	IEnumerator fadeIn(Image img ){
		float i = 0;
		while (i<=1) {
			img.color = new Color (img.color.r, img.color.g, img.color.b, i);
			i = i + 0.1f;
			yield return new WaitForSeconds (0.01f);
		}
		img.color = new Color (img.color.r, img.color.g, img.color.b, 1);

		yield return new WaitForSeconds (0.4f);

		i = 1;
		while (i >= 0) {
			img.color = new Color (img.color.r, img.color.g, img.color.b, i);
			i = i - 0.1f;
			yield return new WaitForSeconds (0.01f);
		}
		img.color = new Color (img.color.r, img.color.g, img.color.b, 0f);

	}

	/// <summary>
	/// Fades from the text's current alpha. t moves forward by deltaTime/aTime each frame; with
	/// aTime 0.5 at 60 fps that is about 0.033 per frame, or around 30 frames. The last line sets
	/// the exact final alpha.
	/// </summary>
	public IEnumerator fadeIn(Text text, float aTime, float finalAlpha){
		float alpha = text.color.a;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
		{
			text.color = new Color (text.color.r, text.color.g, text.color.b,  Mathf.Lerp(alpha, finalAlpha, t));
			yield return null;
		}
		text.color = new Color (text.color.r, text.color.g, text.color.b,  finalAlpha);
		yield return null;
	}




	/// <summary>
	/// The gallery stays open until step 8 hides it.
	/// </summary>
	public void buttonShowGallery(){
		gallery.gameObject.SetActive (true);
	}







}
