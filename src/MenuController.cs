/*
 * Runs a three-screen main menu built around a rotating platform. Awake picks the cell colour,
 * links and tutorial scene from the Bifurcador's game type, and Start gathers each screen's cells
 * and fills the localized texts. Update then turns one finished touch into either a horizontal
 * swipe or a tap. A swipe calls moveIzq or moveDer, which step the menu index within 0..2, show
 * the new screen's cells, hide the ones left behind and tween the platform's Y rotation to 0, 90
 * or 180 degrees. A tap raycasts into the scene and acts on the tag of the collider it hits.
 * Internet checks go through the InternetChecker component, and the static flag lets other code
 * ask OnGUI to draw a three-second no-internet label.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MenuController : MonoBehaviour
{
	/// <summary>
	/// Tint applied in Awake to the renderer of every object in nucleosCelulas; which one is used
	/// depends on the game type.
	/// </summary>
	public Color colorMalariaCelulas;
	public Color colorTuberCelulas;
	public Color colorUsed;

	public GameObject[] nucleosCelulas;

	public GameObject celulaGaleria;
	public GameObject celulaSobreMalaria;
	
	public float minSwipeDistY=100;
	/// <summary>
	/// Minimum horizontal travel in screen pixels between touch start and end for TouchOrMouseEnded
	/// to treat the touch as a swipe instead of a tap.
	/// </summary>
	public float minSwipeDistX=100;
	/// <summary>
	/// Where the current touch began; Update sets it on TouchPhase.Began and TouchOrMouseEnded
	/// measures from it.
	/// </summary>
	private Vector2 startPos;
	
	/// <summary>
	/// Index of the shown screen: 0 is the settings cells, 1 the main menu, 2 the about screen. It
	/// starts at 1, and moveIzq/moveDer clamp it to 0..2.
	/// </summary>
	private int menu=1;
	
	public GameObject plataforma;
	
	/// <summary>
	/// Shared by every platform tween and created in Start, so moveIzq and moveDer need Start to
	/// have run first.
	/// </summary>
	private Holoville.HOTween.TweenParms parms;
	
	public GameObject play;

	public GameObject soundOnOff;
	public GameObject notificationsOnOff;
	public GameObject musicaOnOff;
	public GameObject how2Play;
	
	public GameObject connectGooglePlay;
	
	public GameObject watchLeaderBoard;
	public GameObject watchAchievements;
	
	public GameObject facebook;
	public GameObject twitter;
	public GameObject wordpress;
	private RaycastHit hit;
	
	public GameObject escenarioSettings;
	public GameObject escenarioMainMenu;
	public GameObject escenarioAbout;
	
	/// <summary>
	/// Objects on the cell layer under the settings, main-menu and about scenes. Start fills these
	/// lists, and the move methods switch them on and off as the platform turns.
	/// </summary>
	private ArrayList celulas0 = new ArrayList();
	private ArrayList celulas1 = new ArrayList();
	private ArrayList celulas2 = new ArrayList();
	
	public GameObject iconSwipe;
	public GameObject iconEDU;
	public GameObject ventanaAvisoEDU;
	public GameObject textoDownloadingEDU;
	public GameObject cacheManagerEDU;
	public Material eduON;
	public Material eduOFF;

	public AudioClip revolver1;
	public AudioClip revolver2;
	public float delayBetweenRevolvers;
	
	/// <summary>
	/// While true, OnGUI draws the no-internet label; showNoInternetMsgCourotine holds it true for
	/// three seconds.
	/// </summary>
	public bool showNoInternetMsg = false;
	public bool showLoading;

	public GUIStyle botonLeft;
	public GUIStyle botonRight;
	public GUIStyle noInternetMsg;
	public GUIStyle loadingStyle;

	/// <summary>
	/// Divisor of screen width for the label font size. With 100, a 1080-pixel-wide screen gets
	/// size 10 after integer division.
	/// </summary>
	public int factorFontScale =100;
	
	/// <summary>
	/// Number of equal horizontal bands that line() splits the screen height into.
	/// </summary>
	public int numHorizontalLayouts = 10;

	/// <summary>
	/// Gates touch handling in Update. It stays false until 0.3 s after Start.
	/// </summary>
	private bool listen4Input=false;
	
	/// <summary>
	/// Any code can set this to request the no-internet label. Update clears it and starts the
	/// message coroutine, so each request shows the label once.
	/// </summary>
	public static bool showNoInternectConectionMsg = false;
	public Canvas cargandoCanvas;
	public UnityEngine.UI.Button boton_flecha_izq;
	public UnityEngine.UI.Button boton_flecha_der;
	private LocalizationLanguage lang;
	public GameObject quienesSomosEN;
	public GameObject quienesSomosSP;
	public GameObject labelMalariaSpot;
	public GameObject labelTubeSpot;
	public GameObject gdpr;
	public UnityEngine.UI.Text cargando;
	public UnityEngine.UI.Text play_text;
	public UnityEngine.UI.Text quienesSomos;
	public UnityEngine.UI.Text disclaimer;
	public UnityEngine.UI.Text gallery_cell;
	public UnityEngine.UI.Text textInfoEDU;
	public UnityEngine.UI.Text textDoneEDU;
	private string typeOfGame;
	
	/// <summary>
	/// When false, tapping the play cell opens the store link instead of starting the game.
	/// </summary>
	public bool version_correcta=true;
		
	private string url2playMarket;
	private string url2Marcadores;
	private string urlFacebook;
	private string urlTwitter;
	private string url2web;
	private string nameSceneTutorial;
	private string urlGDPR;
	private string urlInfoSobreMalaria;

	private GameObject bifurcador;

	private float anglePosition;
	
	void Awake(){
		// Requires an object named Bifurcador that carries a Bifurcador component; its typeOfGame
		// string drives every choice below.
		bifurcador = GameObject.Find("Bifurcador");
		typeOfGame = bifurcador.GetComponent<Bifurcador>().typeOfGame;
			
		Color myColor;

		// "M" and "T" each pick a colour, links, tutorial scene and label. Any other value takes
		// the M links and colour without activating a label. "T" also hides the malaria info cell.
		if(typeOfGame=="M"){
			myColor = colorMalariaCelulas;
			url2playMarket = "https://play.google.com/store/apps/details?id=com.example.cellgame.m";
			url2Marcadores = "http://cellgame-m.example/es/puntuaciones/";
			urlFacebook = "https://www.facebook.com/example.cellgame/";
			urlTwitter = "https://twitter.com/example_cellgame";
			url2web ="http://cellgame-m.example/";
			urlInfoSobreMalaria = "http://cellgame-m.example/en/edu/malaria-in-tanzania/";
			nameSceneTutorial = "aprendizajeMalaria";
			labelMalariaSpot.SetActive(true);
		}else{
			if(typeOfGame=="T"){
				myColor = colorTuberCelulas;
				url2playMarket = "https://play.google.com/store/apps/details?id=com.example.cellgame.t";
				url2Marcadores = "http://cellgame-t.example/es/puntuaciones/";
				urlFacebook = "https://www.facebook.com/example.cellgame/";
				urlTwitter = "https://twitter.com/example_cellgame";
				url2web ="http://cellgame-t.example/";
				nameSceneTutorial = "aprendizajeTuber";
				labelTubeSpot.SetActive(true);
				celulaSobreMalaria.SetActive(false);
			}else{
				myColor = colorMalariaCelulas;
				url2playMarket = "https://play.google.com/store/apps/details?id=com.example.cellgame.m";
				url2Marcadores = "http://cellgame-m.example/es/puntuaciones/";
				urlFacebook = "https://www.facebook.com/example.cellgame/";
				urlTwitter = "https://twitter.com/example_cellgame";
				url2web ="http://cellgame-m.example/";
				nameSceneTutorial = "aprendizajeMalaria";
			}
		}
		
		
		foreach(GameObject nucleo in nucleosCelulas){
			nucleo.GetComponent<Renderer>().material.color = myColor;
		}

		// A stored EDU value of 1 restores the enabled icon and the window's info text when the
		// menu loads.
		if(PlayerPrefs.GetInt("EDU", 0)==1){
			EDU_icon_ON();
		}

		// Starts a check on the same InternetChecker component that checkInternet later polls.
		GetComponent<InternetChecker>().launchInterntCheck();
	}

	// Use this for initialization
	void Start ()
	{
		// Any game type other than "M" reports the T view name.
		if(typeOfGame=="M"){
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("M-Main Menu");
		}else{
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("T-Main Menu");
		}

		parms = new Holoville.HOTween.TweenParms();

		comprobarDiasConsecutivos();

		// Play stays hidden until the first part of the tutorial has been seen. It is hidden
		// before the cells are gathered, so changing screens does not show it.
		if(PlayerPrefs.GetInt("primeraParteTutorialVisto", 0)==0){
			play.SetActive(false);
		}

		Transform[] todo;

		todo = escenarioSettings.GetComponentsInChildren<Transform>();
		
		// Layer index that marks cell objects in all three scenes.
		int layerCelulas = 8;
		
		foreach(Transform parte in todo){
			if(parte.gameObject.layer == layerCelulas){
				celulas0.Add(parte.gameObject);
				parte.gameObject.SetActive(false);
			}
		}
		
		
		todo = escenarioMainMenu.GetComponentsInChildren<Transform>();
		
		foreach(Transform parte in todo){
			if(parte.gameObject.layer == layerCelulas){
				celulas1.Add(parte.gameObject);
			}
		}
		
		todo = escenarioAbout.GetComponentsInChildren<Transform>();
		
		foreach(Transform parte in todo){
			if(parte.gameObject.layer == layerCelulas){
				celulas2.Add(parte.gameObject);
				parte.gameObject.SetActive(false);
			}
		}

		// The swipe hint shows until a swipe has been recorded; TouchOrMouseEnded sets this key on
		// the first swipe in either direction.
		if(PlayerPrefs.GetInt("User has swiped",0)==0){
			StartCoroutine("ShowIconSwipe");
		}else{
			iconSwipe.SetActive(false);
		}

		
		
		
		noInternetMsg.fontSize = Screen.width/factorFontScale;
		
		// The coroutine runs up to its 0.3 s wait and returns here, so listen4Input is false after
		// the next line and turns true only when the wait ends.
		StartCoroutine("startListeningTouchEvents");
		listen4Input = false;
		
		// The score under this key is reset to 0 every time the menu loads.
		PlayerPrefs.SetFloat("playerScore4website", 0);
		
		// Needs a LocalizationLanguage on the main camera; every text below comes from its
		// getSentence keys.
		lang = Camera.main.GetComponent<LocalizationLanguage>();

		cargando.text = lang.getSentence("loading");
		quienesSomos.text = lang.getSentence("team_description");
		play_text.text = lang.getSentence("play");
		gallery_cell.text = lang.getSentence("gallery_title");
		
		gdpr.GetComponent<TextMesh>().text = lang.getSentence("disclaimer1");
		textInfoEDU.text = lang.getSentence("eduspot_window_info");
		textDoneEDU.text = lang.getSentence("eduspot_window_done");
		textoDownloadingEDU.GetComponent<UnityEngine.UI.Text>().text = lang.getSentence("eduspot_window_downloading");

		// The privacy link follows the localization language: Spanish gets one page, every other
		// language the other.
		if(lang.lang=="Spanish"){
			urlGDPR = "http://cellgame-m.example/es/gdpr_es/";
		}else{
			urlGDPR = "http://cellgame-m.example/en/gdpr_en/";
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// On Android the back button arrives as Escape, so it closes the app from the menu.
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
		
		// track a single touch as a direction control.
		if (Input.touchCount > 0 && listen4Input){
			// Only the first touch is read, and only its start and end positions count; moves in
			// between are ignored.
			Touch touch = Input.touches[0];
			
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPos = touch.position;
				break;
				
			case TouchPhase.Ended:
				TouchOrMouseEnded(touch.position);
				break;
			}
		}
		
		if(showNoInternectConectionMsg){
			showNoInternectConectionMsg=false;
			StartCoroutine("showNoInternetMsgCourotine");
		}
	}
	
	private void TouchOrMouseEnded(Vector3 pos)
	{
		// Y is zeroed, so vertical movement never adds to the swipe distance.
		Vector3 swipe = new Vector3(pos.x,0,0) - new Vector3(startPos.x,0,0);
		
		float distance = swipe.magnitude;
		
		if(distance>minSwipeDistX)
		{
			// Example with the default 100: a touch from x=400 to x=250 travels 150 with sign -1
			// and calls moveIzq. A touch that travels 40 pixels falls through to the tap branch.
			float direction = Mathf.Sign(pos.x-startPos.x);
			
			if(direction>0f){
				moveDer();
				PlayerPrefs.SetInt("User has swiped",1);
			}else{
				if(direction<0f){
					moveIzq();
					PlayerPrefs.SetInt("User has swiped",1);
				}
			}
		}else{
			// Casts up to 1000 units from the main camera through the tap point and dispatches on
			// the hit collider's tag; a tap that hits nothing does nothing.
			if (Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit,1000))
			{
				if(hit.collider.gameObject.tag.Equals("celulaPlay")){
					if(version_correcta){
						// Shows the loading text before stargGame runs; stargGame hides it again
						// if it refuses to start.
						cargando.gameObject.SetActive(true);
						StartCoroutine("stargGame");
					}else{
						Application.OpenURL(url2playMarket);
					}
				}else{
					if(hit.collider.gameObject.tag.Equals("celulaScore")){
						Application.OpenURL(url2Marcadores);
					}else{
						if(hit.collider.gameObject.tag.Equals("celulaInfoSobreMalaria")){
							Application.OpenURL(urlInfoSobreMalaria);
						}else{
							if(hit.collider.gameObject.tag.Equals("celulaGoogleGames")){
							}else{
								if(hit.collider.gameObject.tag.Equals("celulaGaleria")){
									Application.LoadLevel("gallery");
								}else{
									if(hit.collider.gameObject.tag.Equals("celulaLogros")){
									}else{
										if(hit.collider.gameObject.tag.Equals("celulaMarcador")){
										}else{
											if(hit.collider.gameObject.tag.Equals("celulaHow2play")){
												// Tapping how-to-play resets the tutorial start
												// point to 0 before loading the tutorial scene for
												// this game type.
												PlayerPrefs.SetInt("startTutorialAt",0);
												Application.LoadLevel(nameSceneTutorial);
											}else{
												if(hit.collider.gameObject.tag.Equals("celulaFacebook")){
													Application.OpenURL(urlFacebook);
												}else{
													if(hit.collider.gameObject.tag.Equals("celulaTwitter")){
														Application.OpenURL(urlTwitter);
													}else{
														if(hit.collider.gameObject.tag.Equals("celulaWordpress")){
														}else{
															// The sound and notification toggles first switch
															// music off if it is on, then toggle their own
															// setting.
															if(hit.collider.gameObject.tag.Equals("celulaSonidoOnOff")){
																if(musicaOnOff.GetComponent<musicaOnOff_behaviour>().on){
																	musicaOnOff.GetComponent<musicaOnOff_behaviour>().click();
																}
																
																soundOnOff.GetComponent<soundOnOff_behaviour>().click();
															}else{
																if(hit.collider.gameObject.tag.Equals("celulaNotificationOnOff")){
																	if(musicaOnOff.GetComponent<musicaOnOff_behaviour>().on){
																		musicaOnOff.GetComponent<musicaOnOff_behaviour>().click();
																	}
																	
																	notificationsOnOff.GetComponent<notificacionOnOff_behaviour>().click();
																}else{
																	if(hit.collider.gameObject.tag.Equals("celulaMusicOnOff")){
																		musicaOnOff.GetComponent<musicaOnOff_behaviour>().click();
																	}else{
																		if(hit.collider.gameObject.tag.Equals("webMalariaSpot")){
																			Application.OpenURL(url2web);
																		}else{
																			if(hit.collider.gameObject.tag.Equals("webGDPR")){
																				Application.OpenURL(urlGDPR);
																			}else{																			
																				// Turning EDU off is immediate: it clears the stored
																				// flag, swaps the icon material and tells the cache
																				// manager. Turning it on waits for an internet check
																				// and opens the EDU window only if the check passes;
																				// otherwise it shows the no-internet message.
																				if(hit.collider.gameObject.tag.Equals("celulaEDU")){
																					if(PlayerPrefs.GetInt("EDU",0)==1){
																						PlayerPrefs.SetInt("EDU",0);
																						iconEDU.gameObject.GetComponent<Renderer>().material = eduOFF;
																						cacheManagerEDU.GetComponent<CachingLoad>().desactivarEDU();
																					}else{
																						StartCoroutine(checkInternet((bool thereIsInternet) => {
																							if(thereIsInternet){
																								ventanaAvisoEDU.SetActive(true);
																							}else{
																								StartCoroutine("showNoInternetMsgCourotine");
																							}
																						}));
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs on every GUI event, so besides drawing the label it keeps the arrow buttons in step
	/// with menu. The left arrow hides on screen 2 and the right arrow on screen 0.
	/// </summary>
	void OnGUI(){
		if(showNoInternetMsg){
			// The label's language follows the device system language, not LocalizationLanguage.
			if(Application.systemLanguage.ToString()=="Spanish"){
				GUI.Label(new Rect(0,Screen.height/2  -80,Screen.width,160),"Necesitas conexión a internet para jugar",noInternetMsg);
			}else{
				GUI.Label(new Rect(0,Screen.height/2 -80,Screen.width,160),"You need internet for this, please try late",noInternetMsg);
			}
		}
		
		if(menu!=2){
			boton_flecha_izq.gameObject.SetActive(true);
		}else{
			boton_flecha_izq.gameObject.SetActive(false);
		}
		
		if(menu!=0){
			boton_flecha_der.gameObject.SetActive(true);
		}else{
			boton_flecha_der.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Y of band num. Height is divided first with integer division: at 1920 pixels and 10 bands,
	/// line(3) = 3 * 192 = 576.
	/// </summary>
	private float line(int num){
		return num * (Screen.height / numHorizontalLayouts);
	}
	
	/// <summary>
	/// Steps one screen toward index 0; at 0 it clamps and does nothing else. Otherwise it plays
	/// the turn sound, switches music off if it is on, shows and restarts the new screen's cells,
	/// hides those of the screen it left, and tweens the platform.
	/// </summary>
	public void moveIzq(){
		menu--;
		if(menu<0){
			menu=0;
		}else{
			StartCoroutine("playChangeMenu");

			if(musicaOnOff.GetComponent<musicaOnOff_behaviour>().on){
				musicaOnOff.GetComponent<musicaOnOff_behaviour>().click();
			}
			switch(menu){
			case 0:
				anglePosition = 0;
				foreach(GameObject celula in celulas0){
					celula.SetActive(true);
					// Settings cells may lack RandomMove, so its presence is tested. The main-menu
					// and about loops call it directly and need every cell to carry the component.
					if(celula.GetComponent<RandomMove>()){
						celula.GetComponent<RandomMove>().startRandomMove();
					}
				}
				
				foreach(GameObject celula in celulas1){
					celula.SetActive(false);
				}
				break;
			case 1:
				anglePosition = 90;
				foreach(GameObject celula in celulas1){
					celula.SetActive(true);
					celula.GetComponent<RandomMove>().startRandomMove();
				}
				
				foreach(GameObject celula in celulas2){
					celula.SetActive(false);
				}
				break;
			case 2:
				anglePosition = 180;
				break;
			}
			
			parms.Prop("rotation", new Vector3(0f,anglePosition,0f));
			
			
			// The one-second tween overshoots slightly with EaseOutBack before settling at
			// anglePosition.
			parms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
			
			Holoville.HOTween.HOTween.To(plataforma.transform, 1f,parms);
		}
	}
	
	/// <summary>
	/// Mirror of moveIzq toward index 2, clamped at 2; unlike moveIzq it leaves the music playing.
	/// </summary>
	public void moveDer(){
		menu++;
		if(menu>=3){
			menu=2;
		}else{
			StartCoroutine("playChangeMenu");

			switch(menu){
			case 0:
				anglePosition = 0;
				break;
			case 1:
				anglePosition = 90;
				foreach(GameObject celula in celulas1){
					celula.SetActive(true);
					celula.GetComponent<RandomMove>().startRandomMove();
				}
				
				foreach(GameObject celula in celulas0){
					celula.SetActive(false);
				}
				break;
			case 2:
				anglePosition = 180;
				foreach(GameObject celula in celulas2){
					celula.SetActive(true);
					celula.GetComponent<RandomMove>().startRandomMove();
				}
				
				foreach(GameObject celula in celulas1){
					celula.SetActive(false);
				}
				break;
			}
			
			parms.Prop("rotation", new Vector3(0f,anglePosition,0f));
			
			
			parms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
			
			Holoville.HOTween.HOTween.To(plataforma.transform, 1f,parms);
		}
	}

	/// <summary>
	/// Fades the swipe hint's alpha from 0 to 1 over one second, holds it for one second, then
	/// fades it back. Halfway through a fade the ratio is 0.5, giving alpha 0.5. The final line
	/// pins alpha at 0 because the last frame of the loop can stop short of it.
	/// </summary>
	private IEnumerator ShowIconSwipe(){
		float startTime = Time.time;
	
		while(Time.time-startTime<1f){
			iconSwipe.GetComponent<Renderer>().material.color = new Color(iconSwipe.GetComponent<Renderer>().material.color.r,iconSwipe.GetComponent<Renderer>().material.color.g,iconSwipe.GetComponent<Renderer>().material.color.b,Mathf.Lerp(0f,1f,(Time.time-startTime)/1f));
			yield return 0;
		}
		
		yield return new WaitForSeconds(1f);
		
		startTime = Time.time;
		
		while(Time.time-startTime<1f){
			iconSwipe.GetComponent<Renderer>().material.color = new Color(iconSwipe.GetComponent<Renderer>().material.color.r,iconSwipe.GetComponent<Renderer>().material.color.g,iconSwipe.GetComponent<Renderer>().material.color.b,Mathf.Lerp(1f,0f,(Time.time-startTime)/1f));
			yield return 0;
		}
		
		iconSwipe.GetComponent<Renderer>().material.color = new Color(iconSwipe.GetComponent<Renderer>().material.color.r,iconSwipe.GetComponent<Renderer>().material.color.g,iconSwipe.GetComponent<Renderer>().material.color.b,0f);
	}

	/// <summary>
	/// Plays two clips on the main camera's AudioSource at the stored volume (default 1), separated
	/// by delayBetweenRevolvers seconds.
	/// </summary>
	private IEnumerator playChangeMenu(){
		Camera.main.GetComponent<AudioSource>().PlayOneShot(revolver1,PlayerPrefs.GetFloat("volumen",1f));
		yield return new WaitForSeconds(delayBetweenRevolvers);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(revolver2,PlayerPrefs.GetFloat("volumen",1f));
	}
	
	private void comprobarDiasConsecutivos(){

	}
	
	/// <summary>
	/// Holds the label flag true for three seconds; overlapping runs each clear it when their own
	/// wait ends.
	/// </summary>
	private IEnumerator showNoInternetMsgCourotine(){
		showNoInternetMsg=true;
		yield return new WaitForSeconds(3f);
		showNoInternetMsg=false;
	}

	/// <summary>
	/// On a first run (primeraVez missing or 1) the game scene loads at once. Otherwise it loads
	/// only with internet or the EDU flag set. Without either, it hides the loading text and shows
	/// the no-internet message.
	/// </summary>
	private IEnumerator stargGame(){
		if(PlayerPrefs.GetInt("primeraVez",1)!=1){
			StartCoroutine(checkInternet((bool thereIsInternet) => {
				if(thereIsInternet || PlayerPrefs.GetInt("EDU",0)==1){
							Application.LoadLevel("malariaspot1");
				}else{
						cargando.gameObject.SetActive(false);
						StartCoroutine("showNoInternetMsgCourotine");
				}
			}));
		}else{
							Application.LoadLevel("malariaspot1");
			}

				yield return null;
	}

	/// <summary>
	/// Launches a fresh check, then polls resultAvailable every 0.1 s until it is set. After one
	/// more frame it passes inetAvailable to the callback. It keeps waiting for as long as the
	/// checker reports no result.
	/// </summary>
	private IEnumerator checkInternet (System.Action<bool> callback){

		GetComponent<InternetChecker>().launchInterntCheck();

		while(true){
			if (GetComponent<InternetChecker>().resultAvailable)
				break;

			yield return new WaitForSeconds(.1f);
		}
		
		if(GetComponent<InternetChecker>().inetAvailable){
			yield return null;
			callback(true);
		}else{
			yield return null;
			callback(false);
		}
	}
	
	private IEnumerator startListeningTouchEvents(){
		
		yield return new WaitForSeconds(0.3f);
		
		listen4Input = true;
	}

	/// <summary>
	/// Shows the EDU-on material and closes the EDU window, leaving it set to its info text; Awake
	/// calls this when the stored flag is 1.
	/// </summary>
	public void EDU_icon_ON(){
		iconEDU.gameObject.GetComponent<Renderer>().material = eduON;
		ventanaAvisoEDU.SetActive(false);
		textInfoEDU.gameObject.SetActive(true);
		textoDownloadingEDU.SetActive(false);
		textDoneEDU.gameObject.SetActive(false);
	}

	/// <summary>
	/// Switches the EDU window from info to downloading text; the done text is left as it was.
	/// </summary>
	public void EDU_downloading_msg(){
		textInfoEDU.gameObject.SetActive(false);
		textoDownloadingEDU.SetActive(true);
	}

	public void EDU_downloading_msg_done(){
		textInfoEDU.gameObject.SetActive(false);
		textoDownloadingEDU.SetActive(false);
		textDoneEDU.gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns the window to the info text alone.
	/// </summary>
	public void EDU_reset_window_msgs(){
		textInfoEDU.gameObject.SetActive(true);
		textoDownloadingEDU.SetActive(false);
		textDoneEDU.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the site link chosen in Awake for this game type.
	/// </summary>
	public void go2web(){
		Application.OpenURL(url2web);
	}
}
