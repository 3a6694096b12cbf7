/*
 * Runs a tutorial scene as a numbered sequence of screens, 0 to 14, held in state. Each advance
 * increments state and calls ChangeState, which only applies the changes from the previous screen,
 * so every case assumes the cases before it already ran. Awake restores the starting state from
 * PlayerPrefs and applies it at once; Start fills the localized texts afterwards. Screens advance
 * either through continueNextState or, in the quiz screens, through the answer handlers, which
 * start nextStateWithDelay on a right answer. Delayed coroutines remember the state they were
 * started for and do nothing once state has moved on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Holoville.HOTween;

public class AprendizajeTuber : MonoBehaviour {

	public GameObject bacilo1, bacilo2, bacilo3;
	public GameObject baciloAdivina1, baciloAdivina2;
	public GameObject baciloA,baciloB,baciloC,baciloD;
	public GameObject guarrato1,guarrato2;
	public GameObject guarratoAdivina1,guarratoAdivina2;
	public GameObject no_reco1,no_reco2;

	public Image fase1;
	public Image fase3;
	public Canvas fase2;
	public Canvas fase4;

	public Text textIntro;
	public Text textIntro2;
	public Text text2_1;
	public Text text2_2;
	public Text text2_3;
	public Text text2_4;
	public Text textAcierto;
	public Text textAcierto_fase4;
	public Text textError;
	public Text textMuyBienPuedesJugar;
	public Text textAprendeACalcular1;
	public Text textAprendeACalcular2;
	public Text textBacilo;
	public Text textGuarrato;


	/** Para cambiar entre fases 1 y 2 de textos **/
	public int state;
	public Image botonesJuego;
	public Image pieMenu;
	public Image iconoTap2Conitnue;

	/// <summary>
	/// Tells which answer is right in states 4 to 7: true means haElegidoBacilo advances, false
	/// means haElegidoGuarrato does.
	/// </summary>
	public bool isBacilo;
	public Button b1,b2,b5,b10; 
	public Button tap2continue;

	public Button botonBacilo;
	public Button botonGuarrato;

	/// <summary>
	/// Expected count for the counting quiz in states 10 to 13, set to 2, 1, 5 and 10 in turn and
	/// checked by haElegido1/2/5/10.
	/// </summary>
	public int numBacilos;
	public GameObject escenarioMovil;

	public Image imgBien, imgMal;

	/// <summary>
	/// In state 9, a saved "level" below this value ends the tutorial at the main menu instead of
	/// showing the second half.
	/// </summary>
	public int FIRST_LEVEL_WITH_FASE3 = 3;

	/// <summary>
	/// Degrees added to the button's Z rotation by shakeButton.
	/// </summary>
	public float errorShakeOffset = 0.3f;


	/// <summary>
	/// Stays 0 unless "primeraParteTutorialVisto" was saved earlier; state 9 reads it to decide
	/// whether to continue.
	/// </summary>
	private int soloMitadDeTutorial;
	private LocalizationLanguage lang;

	GameObject bifurcador;

	void Awake(){
		bifurcador = GameObject.Find ("Bifurcador");

		// The same key is written as 1 in states 9 and 14.
		soloMitadDeTutorial = PlayerPrefs.GetInt ("primeraParteTutorialVisto", 0);

		// Defaults to 0, the first screen, when the key was never saved.
		state = PlayerPrefs.GetInt ("startTutorialAt", 0);

		ChangeState ();
	}

	// Use this for initialization
	void Start () {
		SA_Singleton <AndroidGoogleAnalytics>.instance.SendView ("T-Tutorial");

		lang = Camera.main.GetComponent<LocalizationLanguage> ();

		textIntro.text = lang.localizationPairs ["tutorial_1"];

		textIntro2.text = lang.localizationPairs ["tutorial_2"];

		text2_1.text = lang.localizationPairs ["tutorial_3"];
		text2_2.text = lang.localizationPairs ["tutorial_4"];
		text2_3.text = lang.localizationPairs ["tutorial_6"];
		text2_4.text = lang.localizationPairs ["tutorial_14"];

		textBacilo.text = lang.localizationPairs ["parasite"];
		textGuarrato.text = lang.localizationPairs ["guarrato"];


		textMuyBienPuedesJugar.text = lang.localizationPairs ["tutorial_12"];
		textAprendeACalcular1.text = lang.localizationPairs ["tutorial_13"];
		textAprendeACalcular2.text = lang.localizationPairs ["tutorial_11"];
	}
	
	// Update is called once per frame
	void Update () {
		// Escape, which is also the Android back button, leaves the tutorial for the main menu at
		// any state.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("MenuPrincipal");
		}
	}
		
	private void ChangeState() {
		switch(state) {
		case 0:
			fase1.gameObject.SetActive(true);
			// The tap-to-continue hint shows after 2.5 s, but only if the player is still on
			// screen 0 by then.
			StartCoroutine(showTap2ContinueWithDelay(0, 2.5f));
			break;

		case 1:
			fase1.gameObject.SetActive(false);
			fase2.gameObject.SetActive(true);

			// Fades from the text's current alpha up to 1 over 0.5 s.
			StartCoroutine(fadeIn(text2_1,0.5f, 1f));

			StartCoroutine(showTap2ContinueWithDelay(1, 4));
			break;

		case 2:
			StartCoroutine(fadeIn(text2_1,0.5f, 0));
			StartCoroutine(fadeIn(text2_2, 0.5f, 1));
			

			// Slides the scenery to (-1.46, 0, 15) over 1 s; state 4 later moves it up to y 2.2.
			HOTween.To (escenarioMovil.transform, 1f, new TweenParms ().Prop ("position", new Vector3 (-1.46f, 0, 15f)).Ease (EaseType.EaseInOutCubic));

			StartCoroutine(showTap2ContinueWithDelay(2, 4));
			break;
		case 3:
			text2_2.text = lang.localizationPairs ["tutorial_5"];
			guarrato1.SetActive(false);
			guarrato2.SetActive(false);

			no_reco1.SetActive(true);
			no_reco2.SetActive(true);

			StartCoroutine(showTap2ContinueWithDelay(3, 4));
			break;

		case 4:
			// Hidden during the quiz in states 4 to 7, so only right answers can advance those
			// screens.
			tap2continue.gameObject.SetActive(false);
			
			StartCoroutine(fadeIn(text2_2, 0.5f, 0f));
			StartCoroutine(fadeIn(text2_3, 0.5f, 1f));
			HOTween.To (escenarioMovil.transform, 1f, new TweenParms ().Prop ("position", new Vector3 (-1.46f, 2.2f, 15f)).Ease (EaseType.EaseInOutCubic));

			// Each button stores its resting position, jumps 10 units off it (down for bacilo, up
			// for guarrato), is shown, and tweens back over 1 s, so it slides into view.
			Vector3 posBacilo = botonBacilo.transform.position;
			botonBacilo.transform.position += new Vector3 (0, -10, 0);
			botonBacilo.gameObject.SetActive(true);
			HOTween.To (botonBacilo.transform, 1f, new TweenParms ().Prop ("position", posBacilo).Ease (EaseType.EaseInOutCubic));
			
			Vector3 posGuarrato = botonGuarrato.transform.position;
			botonGuarrato.transform.position += new Vector3 (0, 10, 0);
			botonGuarrato.gameObject.SetActive(true);
			HOTween.To (botonGuarrato.transform, 1f, new TweenParms ().Prop ("position", posGuarrato).Ease (EaseType.EaseInOutCubic));

			// The first quiz item, baciloAdivina1, is a bacilo; states 5 and 6 show guarratos and
			// state 7 a bacilo again.
			isBacilo = true;

			baciloAdivina1.gameObject.SetActive(true);
			break;

		case 5:
			text2_3.text = lang.localizationPairs ["tutorial_8"];
			isBacilo = false;
			baciloAdivina1.gameObject.SetActive(false);
			guarratoAdivina1.gameObject.SetActive(true);
			break;

		case 6:
			text2_3.text = lang.localizationPairs ["tutorial_7"];
			isBacilo = false;
			guarratoAdivina1.gameObject.SetActive(false);
			guarratoAdivina2.gameObject.SetActive(true);
			break;

		case 7:
			guarratoAdivina2.gameObject.SetActive(false);
			baciloAdivina2.gameObject.SetActive(true);
			text2_3.text = lang.localizationPairs ["tutorial_10"];
			isBacilo = true;
			break;

		case 8:
			StartCoroutine(fadeIn(text2_3, 0.5f, 0f));
			StartCoroutine(fadeIn(textMuyBienPuedesJugar, 0.5f, 1f));
			StartCoroutine(showTap2ContinueWithDelay(8, 2.5f));
			// Brought back for screen 8, so tapping continues to state 9.
			tap2continue.gameObject.SetActive(true);
			break;

		case 9:
			// Example: with the first-half flag at 0, or a saved level of 2 when
			// FIRST_LEVEL_WITH_FASE3 is 3, the flag is saved and the menu loads; only with the
			// flag at 1 and a level of 3 or more does the second half run.
			if (soloMitadDeTutorial == 0 || PlayerPrefs.GetInt ("level", 0) < FIRST_LEVEL_WITH_FASE3) {						// Sólo estaba la mitad del tutorial, ir a main menu
				PlayerPrefs.SetInt ("primeraParteTutorialVisto", 1);
				Application.LoadLevel ("MenuPrincipal");
				
			} else {																								// Hay que prepararlo TODO para la fase 2
				text2_3.gameObject.SetActive (false);
				baciloAdivina2.gameObject.SetActive (false);
				// Set directly rather than tweened, so the scenery is already in place behind
				// fase3.
				escenarioMovil.transform.position = new Vector3 (1.07f, 2.24f, 15);
				botonGuarrato.gameObject.SetActive (false);
				botonBacilo.gameObject.SetActive (false);

				fase3.gameObject.SetActive (true);
				tap2continue.gameObject.SetActive (true);

				StartCoroutine (showTap2ContinueWithDelay (9, 4));
			}
			break;

		case 10:
			// Begins the counting quiz; baciloB is the first group, and its right answer is 2.
			textMuyBienPuedesJugar.gameObject.SetActive(false);

			StartCoroutine(fadeIn(text2_4, 0.5f, 1f));
			tap2continue.gameObject.SetActive(false);
			baciloB.gameObject.SetActive(true);	
			numBacilos= 2;

			pieMenu.gameObject.SetActive(true);
			fase3.gameObject.SetActive(false);
			fase2.gameObject.SetActive(true);
			break;

		case 11:
			text2_4.text = lang.localizationPairs ["tutorial_15"];
			numBacilos= 1;
			// Turns back on the buttons that wrong taps disabled on the previous question.
			reactivaBotones();
			baciloB.gameObject.SetActive(false);
			baciloA.gameObject.SetActive(true);			
			break;

		case 12:
			text2_4.text = lang.localizationPairs ["tutorial_16"];
			numBacilos= 5;
			reactivaBotones();
			baciloA.gameObject.SetActive(false);
			baciloC.gameObject.SetActive(true);
			break;

		case 13:
			text2_4.text = lang.localizationPairs ["tutorial_17"];
			numBacilos= 10;
			reactivaBotones();
			baciloC.gameObject.SetActive(false);
			baciloD.gameObject.SetActive(true);
			break;
		case 14:
			// Both halves are marked as seen before the game scene loads.
			PlayerPrefs.SetInt ("segundaParteTutorialVisto", 1);
			PlayerPrefs.SetInt ("primeraParteTutorialVisto", 1);
			Application.LoadLevel ("malariaspot1");
			break;

		
		}
	}

	/// <summary>
	/// Turns the tap-to-continue icon off before the next screen applies its own changes.
	/// </summary>
	public void continueNextState() {
		this.state ++;
		iconoTap2Conitnue.GetComponent<tap2continueMovement> ().off ();
		ChangeState ();
	}

	public void haElegidoBacilo() {
		if (isBacilo) {
			// Started by name; nextStateWithDelay waits 1 second, then advances once, so repeated
			// correct taps within that second advance a single state.
			StartCoroutine("nextStateWithDelay");
			StartCoroutine(fadeIn(imgBien));
		} else {
			// A wrong choice flashes imgMal and replaces the quiz text with the hint, without
			// advancing.
			StartCoroutine(fadeIn(imgMal));
			text2_3.text = lang.localizationPairs ["tutorial_9"];
		}

	}
	public void haElegidoGuarrato() {
		if (!isBacilo) {
			StartCoroutine("nextStateWithDelay");
			StartCoroutine(fadeIn(imgBien));
		} else {
			StartCoroutine(fadeIn(imgMal));
			text2_3.text = lang.localizationPairs ["tutorial_9"];
		}
	}

	/// <summary>
	/// Right when numBacilos is 1; a wrong tap shakes the button and disables it, so each wrong
	/// count can be picked only once per question until reactivaBotones.
	/// </summary>
	public void haElegido1() {
		if (numBacilos == 1) {
			textAcierto_fase4.gameObject.SetActive(true);
			StartCoroutine("nextStateWithDelay");
			StartCoroutine(fadeIn(imgBien));
		} else {
			shakeButton(b1);

			/* Un botón que falle no es seleccionable */
			b1.GetComponent<Button> ().interactable = false; 
		}
	}
	public void haElegido2() {
		if (numBacilos == 2) {
			textAcierto_fase4.gameObject.SetActive(true);
			StartCoroutine("nextStateWithDelay");
			StartCoroutine(fadeIn(imgBien));
		} else {
			shakeButton(b2);

			/* Un botón que falle no es seleccionable */
			b2.GetComponent<Button> ().interactable = false; 
		}

	}
	public void haElegido5() {
		if (numBacilos == 5) {
			textAcierto_fase4.gameObject.SetActive(true);
			StartCoroutine("nextStateWithDelay");
			StartCoroutine(fadeIn(imgBien));
		} else {
			shakeButton(b5);

			/* Un botón que falle no es seleccionable */
			b5.GetComponent<Button> ().interactable = false;
		}


	}
	public void haElegido10() {
		if (numBacilos == 10) {
			textAcierto_fase4.gameObject.SetActive(true);
			StartCoroutine("nextStateWithDelay");
			StartCoroutine(fadeIn(imgBien));
		} else {
			shakeButton(b10);

			/* Un botón que falle no es seleccionable */
			b10.GetComponent<Button> ().interactable = false;
		}
	}

	private void shakeButton(Button boton) {
		// Tweens 0.1 s toward the current angle plus errorShakeOffset and back, 8 yoyo loops in
		// all, about 0.8 s; an even loop count ends at the starting angle.
		HOTween.To(boton.GetComponent<RectTransform>(), 0.1f,
			new TweenParms().Prop("eulerAngles", boton.GetComponent<RectTransform>().eulerAngles + new Vector3(0, 0, errorShakeOffset), false)
			.Ease(EaseType.EaseInOutCubic).Loops(8, LoopType.Yoyo));
	}


	private void reactivaBotones() {
		b1.GetComponent<Button> ().interactable = true; 
		b2.GetComponent<Button> ().interactable = true; 
		b5.GetComponent<Button> ().interactable = true; 
		b10.GetComponent<Button> ().interactable = true; 
	}

	IEnumerator nextStateWithDelay()
	{
		// Remembers the screen that was answered; if state changes during the 1 s wait, the
		// coroutine stops instead of advancing a second time.
		int stateTapped = state;
		yield return new WaitForSeconds(1);
		if (state != stateTapped) yield break;
		// The feedback texts are hidden before the next screen is applied.
		textAcierto.gameObject.SetActive(false);
		textError.gameObject.SetActive(false);
		textAcierto_fase4.gameObject.SetActive(false);
		continueNextState();
	}

	/// <summary>
	/// Shows the image, then tweens both horizontal offsets to 0 over 1 s, keeping the vertical
	/// ones; EaseOutBack overshoots slightly before settling.
	/// </summary>
	public void move2Center(Image go) {
		go.gameObject.SetActive(true);
	
		TweenParms tp = new TweenParms ();
		tp.Prop ("offsetMin", new Vector2 (0, go.rectTransform.offsetMin.y));
		tp.Prop ("offsetMax", new Vector2 (0, go.rectTransform.offsetMax.y));
		tp.Ease (EaseType.EaseOutBack);
		HOTween.To(go.rectTransform, 1, tp); 
	}


	/// <summary>
	/// Same as move2Center, but the horizontal offsets end at -200.
	/// </summary>
	public void move2Left(Image go) {
		go.gameObject.SetActive(true);

		TweenParms tp = new TweenParms ();
		tp.Prop ("offsetMin", new Vector2 (-200, go.rectTransform.offsetMin.y));
		tp.Prop ("offsetMax", new Vector2 (-200, go.rectTransform.offsetMax.y));
		tp.Ease (EaseType.EaseOutBack);
		HOTween.To(go.rectTransform, 1, tp); 
	}

	IEnumerator showTap2ContinueWithDelay(int launchAtState, float delay) {
		yield return new WaitForSeconds(delay);

		// A hint requested for an earlier screen is dropped if the player has already moved on.
		if(launchAtState  == this.state) {
			iconoTap2Conitnue.GetComponent<tap2continueMovement> ().on ();
		}

	}

	/// <summary>
	/// Flashes the image: alpha rises 0 to 1 in steps of 0.1, each at least 0.01 s apart, holds 0.4
	/// s, then falls back to 0. The final assignments force exactly 1 and 0 after float steps that
	/// may stop just short of them.
	/// </summary>
	IEnumerator fadeIn(Image img){
		float i = 0;
		while (i <= 1) {
			img.color = new Color(img.color.r, img.color.g, img.color.b, i);
			i += 0.1f;
			yield return new WaitForSeconds(0.01f);
		}
		img.color = new Color(img.color.r, img.color.g, img.color.b, 1);

		yield return new WaitForSeconds(0.4f);
		
		i = 1;
		while (i >= 0) {
			img.color = new Color(img.color.r, img.color.g, img.color.b, i);
			i -= 0.1f;
			yield return new WaitForSeconds(0.01f);
		}
		img.color = new Color(img.color.r, img.color.g, img.color.b, 0);

	}

	/// <summary>
	/// Lerps alpha from its value at the start toward finalAlpha; t grows by deltaTime/aTime each
	/// frame, so with aTime 0.5 at 60 fps it takes about 30 frames. The final assignment sets
	/// finalAlpha exactly, which also allows fading out with 0.
	/// </summary>
	public IEnumerator fadeIn(Text text, float aTime , float finalAlpha){

		float alpha = text.color.a;

		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime){
			text.color = new Color(text.color.r, text.color.g, text.color.b,
				Mathf.Lerp(alpha , finalAlpha , t));
			yield return null;
		}
		text.color = new Color(text.color.r, text.color.g, text.color.b,
			finalAlpha);
		yield return null;
	}


}
