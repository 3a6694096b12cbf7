using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SceneManagement;
using Firebase;
using Holoville.HOTween;
using UnityEngine.UI;
using SimpleJSON;

public class PlayerController : MonoBehaviour {
	RaycastHit infoHit;
	public GameObject virusCorrecto, virusError, virusIncognita; //Son prefabs
	public GameObject plano;
	public GameObject puntuosPrefab;

	public int clicks;
	public int fallos;
	public int contadorParasitos;
	public int state;
	public bool esEntrenamiento = false;
	public bool esTutorial = false;
	public bool esEDU = false;
	public bool enTransicion;
	public const int NUM_FASES = 4;
	public bool AUTO_move = false;
	private bool guiClick;
	public int[] parasitosAcumulador; // 0: ID Circulo | 1: NumParasitos | 2: tiempo en ese nivel y ese NumParasitos
	public object[] lockObject;
	public const int PENALIZACION_TIEMPO_POR_FALLO = -2;
	public const int PENALIZACION_TIEMPO_POR_ACIERTO = 0;
	public const int NUM_ACUMULADORES = 3;
	public ArrayList parasitos; //Lista con ParasitoInfo, es la posicion, y los parasitos que tiene.
	public ArrayList puntosParasitos; // Son los circulos que se han pulsado. Necesitamos esta lista para los hashmap.

	public float max_zoom = 0.3f;
	public float min_zoom = 1;
	float tiempoInicio;
	float initialDistancePitchGesture;
	float distancePitchGesture;
	float cameraZoom;
	float volumen;
	float puntoCiego;
	Vector3 posInicial;
	Vector3 current_position;
	Vector2 hit_position;
	bool lastZoom;

	public const int CODIGO_BBDD_NUM_PARASITOS_CLICKS_Fases1 = 77;
	public const int CODIGO_BBDD_NUM_PARASITOS_CLICKS_DESCONOCIDA_Fases2 = 88;

	int numParasitosEncontradosEnPartida; // Este contador indica cuantos parasitos se han encontrado en la Partida
	int numParasitosEncontradosEnTotal; // Este contador indica el total de parasitos encontrados por este jugador hasta la fecha.

	public AudioClip acierto, fallo;

	private GUIController guiController;

	public Transform planeWithSample;
	public Transform parent4PinchZoom;
	// Esquinas del plano de muestra
	public Transform plano0_0, plano1_1;
	Texture2D texturaPlano;
	Vector2 coordinatesMouseClick;
	public Vector3 iconPieMenuSize;
	Vector3 selected;

	//Array que guarda los botones que aparecen en el Pie Menu
	Rect[] posBotones;
	GameObject[] posBotones2;
	private string[] stringBotones;
	private float radialTic;
	private float radOffset;
	Vector2 pos2go;
	public float move = 2f;
	public bool showPieMenu;
	public bool removePieMenu;
	RaycastHit hit; //chorra de casting
	public float speedZoom2Position = .1f; //Cuanto se amplia

	/// Botones Pie Menu
	public GameObject PieMenu;

	public GameObject botonGrupo1;
	public GameObject botonGrupo2_4;
	public GameObject botonGrupo5_10;
	public GameObject botonGrupo10_;
	public GameObject botonGrupo_unknown;
	public GameObject botonHidePieMenu;

	public GameObject boton_guarrato;
	public GameObject boton_insuficiente;
	///
	public GameObject circuloRadio;

	public float default_size_camera = .4f;

	public float offsetProportion = 1f;  //  NUM2DIVIDE
	public Vector3 offsetPieMenu = new Vector3 (.001f, .001f, 0); // Offset para los iconos de parasitos en caso de error

	public float degOffset = 90;	// El angulo de inclinacion del Pie Menu

	public int skillMax = 4; //Numero de skill a mostrar
	public float iconPieMenuSizeProportion = 1f; // NUM2DIVIDE
	private int queBotonesMostrar; //0 : Indica los botones normales | 1: Indica los botones GUARRATO | 2: Indica los botones INSUFICIENTE

	public float errorShakeOffset =.1f; //Compensacion del movimiento de la cola del FALLO cuando aciertas
	public float aciertoInflateOffset = .5f; //compensacion del raudio creado con radialPIE y el circulo azul FASE 4
	public float fixedZoom4UnknownSample = 3.5f; // Zoom fijo para la muestra desconocida

	public float factorZoomParaMoviles=1.5f;
	public float factorScaleUnknownIcon4Fase4 = 1.3f;
	public float offsetSombreroRespectoBordeCamara = 1.5f;
	public float speedIncrementoZoom = .1f;
	public float factorTamanoIcono_respectoPlano = 0.03f;

	public Canvas mainCanvas;
	Circulo circuloSeleccionado; // Circulo sobre el que se ha hecho click.
	public Vector2 pos2CenterCamera;

	Vector2 posRadiosSuperiorActual, posRadiosSuperiorReal;
	Vector3 posRayoCameraB, posRayoCameraB2;
	float screenAspect, cameraHeight;
	Bounds bounds;
	RaycastHit rayoHitBuscaRadios;
	float auxY;

	void Start() {
		parasitosAcumulador = new int[NUM_ACUMULADORES];
		lockObject = new object[NUM_ACUMULADORES];
		
		for (int i = 0; i < NUM_ACUMULADORES; i++) {
			parasitosAcumulador [i] = 0;
			lockObject [i] = new object ();
		}

		cameraZoom = Camera.main.orthographicSize;
		numParasitosEncontradosEnPartida = 0;

		volumen = PlayerPrefs.GetFloat("volumen",1.0f);

		puntoCiego = Screen.width / 7.5f;
		guiController = GetComponent<GUIController> ();
		posBotones = new Rect[skillMax];
		showPieMenu = false;
		removePieMenu = false;
		iconPieMenuSize =new Vector3(1,1,1) * Screen.height / iconPieMenuSizeProportion;
		offsetPieMenu =new Vector3(1,1,1) * Screen.height / offsetProportion;
		posBotones2 = new GameObject[skillMax + 1];
		posBotones2[0] = botonGrupo1;
		posBotones2[1] = botonGrupo2_4;
		posBotones2[2] = botonGrupo5_10;
		posBotones2[3] = botonGrupo10_;
		posBotones2[4] = botonHidePieMenu;
	}

	void Update() {
		screenAspect = (float)Screen.width / (float)Screen.height;
		cameraHeight = Camera.main.orthographicSize * 2;
		bounds = new Bounds (
			Camera.main.transform.position,
			new Vector3 (cameraHeight * screenAspect, cameraHeight, 0));
		posRayoCameraB = new Vector3 (bounds.center.x, (bounds.max.y - cameraHeight / offsetSombreroRespectoBordeCamara), this.transform.position.z+1);
		posRayoCameraB2 = new Vector3 (bounds.center.x, (bounds.min.y + cameraHeight / offsetSombreroRespectoBordeCamara), this.transform.position.z+1);

		//Comprobamos que estemos en la fase de ataque para ver si le quedan parasitos al jugador AQUI--------------
		if(guiController.estado==0){ //Si estamos en ataque
			// Training and tutorial end once every expected parasite has been clicked (clicks
			// reaches contadorParasitos); setting estado to 4 stops this block from finishing the
			// game again on the next frame.
			if(contadorParasitos - clicks <= 0){ //Si ya no le quedan
				if(esEntrenamiento || esTutorial){ // y estamos en entrenamiento o tutorial
					if(!guiController.loading_screen.gameObject.activeSelf){ // Este if es necesario para no llamar al metodo durante la comprobacion que lo hace el C# del MESSAGING_MANAGER durante la fase de ataque.
						GetComponent<GUIController>().partidaTerminadaSatisfactoriamente(); // Llamamos a la funcion que termina la partida satisfactoriamente
						guiController.estado=4; // Hacemos que pase al siguiente estado
					}
				}
			}
		}

		if(guiController.estado == 0 && !guiController.pausa && Input.touchCount == 1 && !lastZoom){
			if(guiController.pausa){
				return;
			}

			// The right-hand strip of the screen belongs to the side menus; its width is
			// Screen.width / 7.5, so 200 px on a 1500 px screen.
			if((Input.GetTouch(0).position.x) > (Screen.width-puntoCiego)){ // Si ha pulsado los menus de los parasitos, no hace esto
				return;
			}

			if(Input.GetTouch (0).phase == TouchPhase.Began){
				tiempoInicio = Time.time;
				// -1234 marks that no pinch distance has been measured yet for this touch.
				initialDistancePitchGesture = -1234f;
			}

			if(Input.GetTouch (0).phase == TouchPhase.Began){
				hit_position = Input.GetTouch (0).position;
				posInicial = transform.position;
				current_position = transform.position;
			}
			// A tap counts only if it ends within 0.3 s and no more than 30 px from where it
			// began, so drags and pans never place marks; the middle mouse button skips those
			// checks.
			if (Input.GetMouseButtonDown (2) || ((Input.touchCount == 1) && (Input.GetTouch (0).phase  == TouchPhase.Ended) && (!showPieMenu) && (!AUTO_move) && ((Time.time - tiempoInicio) <= 0.3f)
			    && (Vector3.Distance (hit_position, Input.GetTouch (0).position) <= 30))){ 
				Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
					// On unknown samples, tapping an existing mark removes it and returns, so the
					// same tap never also places a new mark.
					if(!esEntrenamiento && !esTutorial && Physics.Raycast(r, out infoHit, 10000.0f) &&
						infoHit.collider.gameObject.tag == ("Parasitos") && !PieMenu.gameObject.activeSelf){
							quitarIcono(infoHit.collider.gameObject);
							return;
					}
					if(GetComponent<GUIController>().metaLevel == 2 ||
						GetComponent<GUIController>().metaLevel == 1) { //Si estamos en la fase 1 o 2.
						// Layer 10 is the sample layer; the mask is 1 << 10 = 1024.
						int layerMask = 1 << 10; // PARASITOS LAYER
						if(Physics.Raycast(r, out infoHit, 10000.0f, layerMask)){ //Si pulsa en la muestra
								matarParasito ();
						}
					}else{ // Si estamos en la fase 3 o 4
						 UserMadeTap ();
					}
			}
		}

		//Aqui mostramos u ocultamos los botones del PieMenu
		if(showPieMenu && guiController.estado == 0) {
			PieMenu.SetActive(true);
			//Tenemos que mostrar o los botones de los skills 1, 2-4, 5-9, 10+ o por el contrario solo podremos mostrar
			// el boton donde indica que ahi no hay nada, que esta muy guarrato
			switch(queBotonesMostrar){
				case 0:
					mostrarBotonesRangos();
					break;
				case 1:
					mostrarMsgGuarrato();
					break;
				case 2:
					mostrarMsgInsuficiente();
					break;
			}
		}else if(botonGrupo1.activeSelf){
			PieMenu.SetActive(false);
			//Un vez se vuelve a pulsar en la pantalla para hacer click, el estado que tienen los botones cambia a no pulsado con
			// el eso nos aseguramos que si hay que acertar otro parasito, los botones estan inhibidos
			for(int i=0; i<skillMax; i++){
				if(posBotones2[i].activeSelf){
					posBotones2[i].GetComponent<Button>().interactable = true;
				}
			}
		}else if(boton_guarrato.activeSelf || boton_insuficiente.activeSelf){ // Si se habia pulsado en nada en concreto, entonces desactivamos todos los botones activos
			PieMenu.SetActive(false);
			quitarMsgGuarrato_Insuficiente();
		}
	}		

	/** BOTONES DEL PIE MENU **/
	public void clickRacimo1(){
		// A correct range closes the menu and zooms back out; a wrong range only disables that
		// button, so the player can try the remaining ones.
		if (matarParasito (1)) {
			showPieMenu = false;
			botonAnimacionAcierto (botonGrupo1);
			cameraSizeBack2Normal ();
		} else {
			botonGrupo1.GetComponent<Button>().interactable = false;
			botonAnimacionError(botonGrupo1);
			fallos++;
		}
	}

	public void clickRacimo2_4(){
		if (matarParasito (2)) {
			showPieMenu = false;
			botonAnimacionAcierto (botonGrupo2_4);
			cameraSizeBack2Normal ();
		} else {
			botonGrupo2_4.GetComponent<Button>().interactable = false;
			botonAnimacionError(botonGrupo2_4);
			fallos++;
		}
	}

	public void clickRacimo5_10(){
		if (matarParasito (5)) {
			showPieMenu = false;
			botonAnimacionAcierto (botonGrupo5_10);
			cameraSizeBack2Normal (); 
		} else {
			botonGrupo5_10.GetComponent<Button>().interactable = false;
			botonAnimacionError(botonGrupo5_10);
			fallos++;
		}
	}

	public void clickRacimo10_(){
		if (matarParasito (10)) {
			showPieMenu = false;
			botonAnimacionAcierto (botonGrupo10_);
			cameraSizeBack2Normal ();
		} else {
			botonGrupo10_.GetComponent<Button>().interactable = false;
			botonAnimacionError(botonGrupo10_);
			fallos++;
		}
	}

	public void clickBotonHidePieMenu(){
		if (showPieMenu) {
			cameraSizeBack2Normal ();
		}

		showPieMenu = false;
	}
	/** FIN DE BOTONES DEL PIE MENU **/

	public void Analizar(string json){
		JSONNode n = JSON.Parse (json);

		// Expected JSON: "c" is the total parasite count and "p" is a list of circles with x, y, r
		// and n. The parasitos list must already exist, because this only appends to it.
		contadorParasitos = int.Parse(n ["c"]);

		JSONNode puntos = n ["p"];

		GetComponent<GUIController> ().subeNivel ();

		for (int i = 0; i < puntos.Count; i++) {
			parasitos.Add (new Circulo(
				new Vector2(float.Parse(puntos[i]["x"], CultureInfo.InvariantCulture),float.Parse(puntos[i]["y"], CultureInfo.InvariantCulture)),
				float.Parse(puntos[i]["r"], CultureInfo.InvariantCulture),
				int.Parse(puntos[i]["n"])
				));
		}
		// Set only after every circle is parsed. A malformed number throws first and leaves
		// cargado false.
		guiController.cargado = true;
	}

	public void Circle (Texture2D tex, float cx, float cy, float r, Color col){ 
		// Fills a disc by mirroring one quadrant into all four; y is the horizontal offset and x
		// the vertical one. SetPixel changes are not visible until the texture's Apply is called.
		for (float y=0; y <=r; y++) {
			for(float x = 0; x <= (int) Mathf.Ceil(Mathf.Sqrt (r*r-y*y)); x++){
				float dx = cx+y;
				float sdx = cx-y;
				float dy = cy+x;
				float sdy = cy-x;

				tex.SetPixel(Mathf.FloorToInt(dx),Mathf.FloorToInt(dy),col);
				tex.SetPixel(Mathf.FloorToInt(sdx),Mathf.FloorToInt(dy),col);
				tex.SetPixel (Mathf.FloorToInt (dx), Mathf.FloorToInt (sdy), col);
				tex.SetPixel (Mathf.FloorToInt (sdx), Mathf.FloorToInt (sdy), col);
			}
		}
	}

	/// <summary>
	/// Matar el parasito segun si se ha pulsado sobre un parasito existente o no
	/// Sabemos la textura de la muestra sobre la que estamos trabajando
	/// Sabemos donde se ha pulsado, infoHit.textureCoord.x y infoHit.textureCoord.y
	/// Sabemos en que lista de circulos buscar
	/// Recogemos este texturePoint en pixels como coordenada x,y
	/// </summary>
	private void matarParasito () {
		Texture2D texturaPlano = (Texture2D)plano.GetComponent<Renderer> ().material.mainTexture;
		// Texture UV (0..1) becomes pixel coordinates: u = 0.25 on a 2048-wide texture gives x =
		// 512. Circle centres and radii are stored in these pixel units.
		Vector2 click = new Vector2 (infoHit.textureCoord.x * texturaPlano.width, infoHit.textureCoord.y * texturaPlano.height);
		GameObject virusClone=null;
		//------- Esta parte crea la muestra en el Plane
		GameObject prefabReferenceSize = null;
		Circulo circulo=null;
		if (esEntrenamiento || esTutorial) { // solo existe este caso, no se espera que se de el caso de crear una muestra de entrenamiento en fases 1 y 2
			circulo = hayParasito (click);
			if (circulo != null) { // ACIERTO
				Vector3 posicion = coordinatesFromTexturePixel2Global (infoHit, (Texture2D)plano.GetComponent<Renderer> ().material.mainTexture, circulo.centro);
				virusClone = Instantiate (virusCorrecto, new Vector3 (posicion.x, posicion.y, Camera.main.transform.position.z+10), Quaternion.identity) as GameObject;
				GetComponent<GUIController>().penalizaTiempo(PENALIZACION_TIEMPO_POR_ACIERTO);
				if (GetComponent<GUIController> ().primeraVez == 1) {
					GetComponent<GUIController>().hideAssets4PrimeraVez();
				}

				Camera.main.GetComponent<AudioSource> ().PlayOneShot (acierto, volumen);
				clicks++; // incrementa el num de parasitos sacados del contador total

				// A hit circle is tagged with code 77 for the database. A miss stores -77 in the
				// last argument, so hits and misses can be told apart.
				circulo.numParasites = CODIGO_BBDD_NUM_PARASITOS_CLICKS_Fases1;

				if (guiController.typeOfGame == "T") {
					// Radius in pixels divided by the Zoom referenceSize, doubled to give a
					// diameter scale.
					float r = 2 * circulo.radio / plano.GetComponent<Zoom> ().referenceSize;
					prefabReferenceSize = Instantiate (circuloRadio, new Vector3 (posicion.x, posicion.y, Camera.main.transform.position.z+10), Quaternion.identity) as GameObject;
					prefabReferenceSize.transform.localScale = new Vector3 (r,r,r);
					virusClone.transform.localScale = new Vector3 (factorTamanoIcono_respectoPlano, factorTamanoIcono_respectoPlano, factorTamanoIcono_respectoPlano);
				}
			} else { // FALLO
				virusClone = Instantiate (virusError, new Vector3 (infoHit.point.x, infoHit.point.y, Camera.main.transform.position.z+10), Quaternion.identity) as GameObject;
				GetComponent<GUIController>().penalizaTiempo(PENALIZACION_TIEMPO_POR_FALLO);
				Camera.main.GetComponent<AudioSource> ().PlayOneShot (fallo, volumen);
				fallos++;

				circulo = new Circulo (click.x, click.y, CODIGO_BBDD_NUM_PARASITOS_CLICKS_Fases1, -CODIGO_BBDD_NUM_PARASITOS_CLICKS_Fases1);
			}
			// Hits and misses are both recorded; puntosParasitos is the full list of taps for the
			// round.
			puntosParasitos.Add (circulo);
		} else { // Aqui entra cuando no es ni entrenamiento ni tutorial
			virusClone = Instantiate (virusIncognita, new Vector3 (infoHit.point.x, infoHit.point.y, Camera.main.transform.position.z+10), Quaternion.identity) as GameObject;
			Camera.main.GetComponent<AudioSource> ().PlayOneShot (acierto, volumen);
			// Unknown-sample marks use code 88 in both value slots, because there is no known
			// answer to compare against.
			circulo = new Circulo (click.x, click.y, CODIGO_BBDD_NUM_PARASITOS_CLICKS_DESCONOCIDA_Fases2, CODIGO_BBDD_NUM_PARASITOS_CLICKS_DESCONOCIDA_Fases2);
			puntosParasitos.Add (circulo);

			// The icon keeps its circle so that quitarIcono can later remove exactly that record.
			virusClone.GetComponent<ParasitoIncognita>().setCirculo(circulo);

			float r = 2 * parent4PinchZoom.transform.localScale.x * factorScaleUnknownIcon4Fase4 / plano.GetComponent<Zoom> ().referenceSize;
			virusClone.transform.localScale = new Vector3(r,r,r);
		}
		virusClone.tag = "Parasitos";
		// A fresh empty parent under the plane groups the icon with its reference circle, so both
		// can be removed together.
		GameObject padre = new GameObject ();
		padre.transform.parent = plano.transform;
		if (esEntrenamiento || esTutorial) {
			virusClone.transform.parent = planeWithSample;
			virusClone.transform.localScale = new Vector3(
				Mathf.Abs(planeWithSample.transform.localScale.y * factorTamanoIcono_respectoPlano),
				Mathf.Abs(planeWithSample.transform.localScale.x * factorTamanoIcono_respectoPlano),
				Mathf.Abs(planeWithSample.transform.localScale.z * factorTamanoIcono_respectoPlano)
			);
		} else {
			float r = 2 * parent4PinchZoom.transform.localScale.x * factorScaleUnknownIcon4Fase4 / plano.GetComponent<Zoom> ().referenceSize;
			virusClone.transform.localScale = new Vector3(r,r,r);
		}
		virusClone.transform.parent = padre.transform;
		// The icon sits 10 units in front of the sample plane and the reference circle 9 units in
		// front, so the icon draws above its circle.
		virusClone.transform.position = new Vector3 (
			virusClone.transform.position.x,
			virusClone.transform.position.y,
			planeWithSample.transform.position.z - 10);

		if (prefabReferenceSize != null) {
			prefabReferenceSize.transform.parent = padre.transform;
			prefabReferenceSize.tag = "Parasitos";
			float r = 2 * parent4PinchZoom.transform.localScale.x * circulo.radio / plano.GetComponent<Zoom>().referenceSize;
			prefabReferenceSize.transform.localScale = new Vector3 (r,r,r);
			prefabReferenceSize.transform.position = new Vector3 (
				prefabReferenceSize.transform.position.x,
				prefabReferenceSize.transform.position.y,
				planeWithSample.transform.position.z -9);
		}



		virusClone.transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Matar el parasito y devuelve true o false segun si se ha matado un parasito existente o no
	/// Sabemos la textura de la muestra sobre la que estamos trabajando
	/// Sabemos donde se ha pulsado, infoHit.textureCoord.x y infoHit.textureCoord.y
	/// Sabemos en que lista de circulos buscar
	/// Recogemos este texturePoint en pixels como coordenada x,y
	/// </summary>
	private bool matarParasito (int indexNumParasitos) {
		bool acierto = false; // indica si se ha clickado correctamente
		//Calculamos cuantos parasitos queremos borrar

		int numP = 0;
		// Only -1, 1, 2, 5 and 10 are mapped. -1 (a tap on no circle) becomes -100; any other
		// value leaves numP at 0.
		switch (indexNumParasitos) {
			case -1:
				numP = -100;
				break;
			case 1:
				numP = 1;
				break;
			case 2:
				numP = 2;
				break;
			case 5: 
				numP = 5;
				break;
			case 10: 
				numP = 10;
				break;
		}

		// Uses texturaPlano as set by findCenterOfCircle, so this overload must run only after a
		// tap has gone through findCenterOfCircle.
		Circulo nuevo = new Circulo (new Vector2 (infoHit.textureCoord.x * texturaPlano.width, infoHit.textureCoord.y * texturaPlano.height), -1, numP );
		GameObject virusClone=null;

		//------- Esta parte crea la muestra en el Plane
		GameObject prefabReferenceSize = null;
		if (esEntrenamiento || esTutorial) { // solo existe este caso, no se espera que se de el caso de crear una muestra de entrenamiento en fases 1 y 2
			// Checks against coordinatesMouseClick from the tap that opened the menu, not the
			// current pointer position.
			if (hayParasito (coordinatesMouseClick, numP)) {
				virusClone = Instantiate (virusCorrecto, new Vector3 (pos2CenterCamera.x, pos2CenterCamera.y, planeWithSample.transform.position.z - 10), Quaternion.identity) as GameObject;
				virusClone.transform.localScale = new Vector3 (factorTamanoIcono_respectoPlano, factorTamanoIcono_respectoPlano, factorTamanoIcono_respectoPlano);
				GetComponent<GUIController>().penalizaTiempo(PENALIZACION_TIEMPO_POR_ACIERTO);
				if (GetComponent<GUIController> ().primeraVez == 1) {
					GetComponent<GUIController>().hideAssets4PrimeraVez();
				}

				Camera.main.GetComponent<AudioSource> ().PlayOneShot (this.acierto, volumen);
				clicks++; // incrementa el num de parasitos sacados del contador total
				acierto = true;


					// The reference circle uses the radius of the circle chosen when the tap was
					// made, in the same pixel-to-scale units as above.
					float r = 2*circuloSeleccionado.radio / plano.GetComponent<Zoom> ().referenceSize;
					prefabReferenceSize = Instantiate (circuloRadio, new Vector3 (pos2CenterCamera.x, pos2CenterCamera.y, planeWithSample.transform.position.z - 9), Quaternion.identity) as GameObject;
					prefabReferenceSize.transform.localScale = new Vector3 (r,r,r);
				
				puntosParasitos.Add (nuevo);
			} else { // FALLO
				// A wrong range chosen from the open menu places no error icon; only a tap on
				// empty sample does.
				if(!PieMenu.gameObject.activeSelf){ // Si el menu de radiales no esta activo
					virusClone = Instantiate (virusError, 
						new Vector3 (infoHit.point.x, 
							infoHit.point.y, 
							planeWithSample.transform.position.z - 10), Quaternion.identity) as GameObject;
				}
				GetComponent<GUIController>().penalizaTiempo(PENALIZACION_TIEMPO_POR_FALLO);
				Camera.main.GetComponent<AudioSource> ().PlayOneShot (fallo, volumen);
				fallos++;
				acierto = false;
				// Misses are scaled by -100 so they cannot be confused with valid counts: choosing
				// 5 wrongly stores -500, and an empty tap (-100) stores 10000.
				nuevo.numParasites *= -100;
				puntosParasitos.Add (nuevo);
			}
		} else { // Aqui entra cuando no es ni entrenamiento ni tutorial
			virusClone = Instantiate (virusIncognita, 
				new Vector3 (infoHit.point.x, 
					infoHit.point.y, 
					planeWithSample.transform.position.z - 10), Quaternion.identity) as GameObject;
			Camera.main.GetComponent<AudioSource> ().PlayOneShot (this.acierto, volumen);

			float r = 2 * parent4PinchZoom.transform.localScale.x * factorScaleUnknownIcon4Fase4 / plano.GetComponent<Zoom> ().referenceSize;
			virusClone.transform.localScale = new Vector3(r,r,r);
			acierto = true;
			puntosParasitos.Add (nuevo);

			virusClone.GetComponent<ParasitoIncognita>().setCirculo(nuevo);
		}

		// A wrong button choice returns false without keeping an icon, so the menu stays open. An
		// empty tap (numP -100) keeps its error icon.
		if (!acierto && numP != -100) {
			if (virusClone != null) {
				DestroyImmediate (virusClone);
			}
			return false;
		}

		// virusClone is null when the miss came from the menu, because no icon was created in that
		// case.
		if (virusClone == null) {
			return false;
		}
		virusClone.tag = "Parasitos";
		GameObject padre = new GameObject ();
		padre.transform.parent = plano.transform;

		if (esEntrenamiento || esTutorial) {
			virusClone.transform.parent = planeWithSample;
			virusClone.transform.localScale = new Vector3(
				Mathf.Abs(planeWithSample.transform.localScale.y * factorTamanoIcono_respectoPlano),
				Mathf.Abs(planeWithSample.transform.localScale.x * factorTamanoIcono_respectoPlano),
				Mathf.Abs(planeWithSample.transform.localScale.z * factorTamanoIcono_respectoPlano)
			);
		} else {
			virusClone.transform.parent = padre.transform;
			float r = 2 * parent4PinchZoom.transform.localScale.x * factorScaleUnknownIcon4Fase4 / plano.GetComponent<Zoom> ().referenceSize;
			virusClone.transform.localScale = new Vector3(r,r,r);
		}

		virusClone.transform.position = new Vector3 (
			virusClone.transform.position.x,
			virusClone.transform.position.y,
			planeWithSample.transform.position.z - 10);
		
		if (prefabReferenceSize != null) {
			prefabReferenceSize.transform.parent = padre.transform;
			prefabReferenceSize.tag = "Parasitos";
			float r = 2 * parent4PinchZoom.transform.localScale.x * circuloSeleccionado.radio / plano.GetComponent<Zoom>().referenceSize;
			prefabReferenceSize.transform.localScale = new Vector3 (r,r,r);
			prefabReferenceSize.transform.position = new Vector3 (
				prefabReferenceSize.transform.position.x,
				prefabReferenceSize.transform.position.y,
			planeWithSample.transform.position.z -9);

		}

		virusClone.transform.rotation = Quaternion.identity;
		return acierto;
	}

	/// <summary>
	/// Hays the siQuieraAlgoAqui. Busca el circulo mas cercano dentro de todos los circulos que hay al rededor del click
	/// </summary>
	/// <returns>The siQuieraAlgoAqui.</returns>
	/// <param name="click">Click, es un Vector2, que tiene las coordenadas x e y (En solo dos floats) segun esqui'na del plano.</param>
	Circulo haySiQuieraAlgoAqui (Vector2 click){
		Circulo circ = null;
		int index = 0;
		float min = 100000f, dist=0f;
		for (; index < parasitos.Count; index++) {
			if (((Circulo)parasitos [index]).amICloseToThis (click)) {
				dist = ((Circulo)parasitos [index]).distancia (click);
				if (dist < min) {
					circ = ((Circulo)parasitos [index]);
					min = dist;
				}
			}
		}
		return circ;
	}

	/// <summary>
	/// Hays the parasito. Busca si hay un parasito con el numero pasado por el segundo parametro comparando la distancia que hay al click y los parasitos que hay cerca del click
	/// </summary>
	/// <returns><c>true</c>, if parasito was hayed, <c>false</c> otherwise.</returns>
	/// <param name="coordinatesMouseClick">Coordinates mouse click.</param>
	/// <param name="num">Num.</param>
	bool hayParasito (Vector2 coordinatesMouseClick, int num) {
		// Removes the first circle that matches the click and count, so each known parasite can be
		// scored only once.
		for (int i = 0; i < parasitos.Count; i++) {
			if (((Circulo)parasitos [i]).contiene (coordinatesMouseClick, num)) {
				parasitos.RemoveAt (i);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Hays the parasito. Busca si hay un parasito comparando la distancia de x e y con los centros de los parasitos que hay en la muestra
	/// </summary>
	/// <returns>The parasito.</returns>
	/// <param name="coordinatesMouseClick">Coordinates mouse click.</param>
	Circulo hayParasito (Vector2 coordinatesMouseClick){
		int index = 0, indexEncontrado=-1;
		float min = 100000.0f;
		float dist = 0;
		Circulo ret = null;
		for (; index < parasitos.Count; index++) {
			// Circles with count 0 or -1 are not parasites (they drive the "insuficiente" and
			// "guarrato" messages), so they are never matched here.
			if (((Circulo)parasitos [index]).amICloseToThis (coordinatesMouseClick) && ((Circulo)parasitos[index]).numParasites != 0 && ((Circulo)parasitos [index]).numParasites != -1) {
				dist = ((Circulo)parasitos [index]).distancia (coordinatesMouseClick);
				if (dist < min) {
					indexEncontrado = index;
					min = dist;
					// The returned circle carries the click position, not the stored centre,
					// together with the radius and the count of the nearest match.
					ret = new Circulo (coordinatesMouseClick.x, coordinatesMouseClick.y, ((Circulo)parasitos [index]).radio, ((Circulo)parasitos [index]).numParasites);
				}
			}
		}
		if (indexEncontrado != -1) { //Comprobamos que haya encontrado un parasito
			// Removing the circle stops a second tap on the same parasite from scoring again.
			parasitos.RemoveAt (indexEncontrado); // Este es el parasito sobre el cual se ha hecho click, por lo que lo eliminamos de la lista
			return (ret);
		}
		// Returns null when no circle is close enough.
		return ret;
	}

	/// <summary>
	/// Quitars the icono. Borra el icono de interrogacion y su radio magenta
	/// </summary>
	/// <param name="parasitoIncognita">Parasito incognita.</param>
	private void quitarIcono(GameObject parasitoIncognita){
		// The record is removed before the objects are destroyed. The parent is destroyed too
		// unless it is the plane itself, named "Plane".
		puntosParasitos.Remove (parasitoIncognita.GetComponent<ParasitoIncognita> ().circulo);
		if (parasitoIncognita.transform.parent.gameObject.name != "Plane") {
			Destroy (parasitoIncognita.transform.parent.gameObject);
		}
		Destroy (parasitoIncognita);
	}

	private void UserMadeTap () {
		int layerMask = 1 << 10; //Solo hacemos raycast sobre la layer 10 que es en la que esta el parasito

		if (Physics.Raycast (GetComponent<Camera>().ScreenPointToRay (Input.mousePosition), out infoHit, 10000.0f, layerMask)) {
			if(findCenterOfCircle ()){
				moveCamera2PosAndZoom ();
			}
		}
	}

	bool findCenterOfCircle(){
		texturaPlano = (Texture2D)plano.GetComponent<Renderer> ().material.mainTexture;
		coordinatesMouseClick = new Vector2 (infoHit.textureCoord.x * texturaPlano.width, infoHit.textureCoord.y * texturaPlano.height);
		if (esEntrenamiento || esTutorial) {
			// Nearest circle of any kind, including the 0 and -1 markers, so the menu can choose
			// which buttons to show.
			circuloSeleccionado = haySiQuieraAlgoAqui (coordinatesMouseClick); // AQUI estamos buscando el nivel rojo, azul o magenta del circulo del parasito.
			if (circuloSeleccionado == null) {
				showPieMenu=false;
				removePieMenu = false;
				matarParasito (-1); //FALLO
				return false;
			}

			queBotonesMostrar = 0;
			// Count 0 shows the "insufficient zoom" message; -1 or -101 show "guarrato"; anything
			// else shows the four range buttons.
			if(circuloSeleccionado.numParasites == 0){
				queBotonesMostrar = 2;
			}else if(circuloSeleccionado.numParasites == -1 || circuloSeleccionado.numParasites == -101){
				queBotonesMostrar = 1;
			}
			
			Vector3 diferenciaEsquinas = plano1_1.transform.position - plano0_0.transform.position; // Diferencia en posicion entre el plano limite superior y inferior del plano
			// Maps a pixel linearly between the two plane corners: with corners at x = -5 and 5
			// and a width of 1000 px, pixel 250 maps to -2.5.
			float coordx = ((diferenciaEsquinas.x * circuloSeleccionado.centro.x) / texturaPlano.width) + plano0_0.transform.position.x;
			float coordy = ((diferenciaEsquinas.y * circuloSeleccionado.centro.y) / texturaPlano.height) + plano0_0.transform.position.y;
			// The camera is centred on the circle's stored centre, not on the tapped point.
			pos2CenterCamera = new Vector3 (coordx, coordy, 0);
			return true;
		} else { // No es ni entrenamiento ni tutorial
			queBotonesMostrar = 0;
			pos2CenterCamera = infoHit.point;
			return true;
		}	
	}

	public Vector3 coordinatesFromTexturePixel2Global(RaycastHit infoHit, Texture2D texturaPlano, Vector2 centro){
		Vector3 diferenciaEsquinas = plano1_1.transform.position - plano0_0.transform.position; // Diferencia en posicion entre el plano limite superior y inferior del plano
		float coordx = ((diferenciaEsquinas.x * centro.x) / texturaPlano.width) + plano0_0.transform.position.x;
		float coordy = ((diferenciaEsquinas.y * centro.y) / texturaPlano.height) + plano0_0.transform.position.y;
		return new Vector3 (coordx, coordy, 0);
	}

	/// <summary>
	/// Botones que muestran los rangos en la muestra, num 1, de 2 a 4, de 5 a 9 y de 10 a mas parasitos
	/// </summary>
	public void mostrarBotonesRangos(){
		botonGrupo1.SetActive (true);
		botonGrupo2_4.SetActive (true);
		botonGrupo5_10.SetActive (true);
		botonGrupo10_.SetActive (true);
		boton_insuficiente.SetActive (false);
		boton_guarrato.SetActive (false);
	}
	/// <summary>
	/// Muestra un mensaje de que no hay parasitos
	/// </summary>
	public void mostrarMsgGuarrato(){
		botonGrupo1.SetActive (false);
		botonGrupo2_4.SetActive (false);
		botonGrupo5_10.SetActive (false);
		botonGrupo10_.SetActive (false);
		boton_insuficiente.SetActive (false);
		boton_guarrato.SetActive (true);
	}
	/// <summary>
	/// Muestra un mensaje de que el zoom es insuficiente
	/// </summary>
	public void mostrarMsgInsuficiente(){
		botonGrupo1.SetActive (false);
		botonGrupo2_4.SetActive (false);
		botonGrupo5_10.SetActive (false);
		botonGrupo10_.SetActive (false);
		boton_insuficiente.SetActive (true);
		boton_guarrato.SetActive (false);
	}
	/// <summary>
	/// Quitars the msg guarrato_ insuficiente.
	/// </summary>
	public void quitarMsgGuarrato_Insuficiente(){
		botonGrupo1.SetActive (true);
		botonGrupo2_4.SetActive (true);
		botonGrupo5_10.SetActive (true);
		botonGrupo10_.SetActive (true);
		boton_guarrato.SetActive (false);
		boton_insuficiente.SetActive (false);
	}

	private void moveCamera2PosAndZoom(){
		AUTO_move = true;
		float tiempo = 1;
		// When the camera is already within 0.02 units of the target, the move takes 0.2 s instead
		// of 1 s.
		if (Vector3.Distance (transform.position, new Vector3 (pos2CenterCamera.x, pos2CenterCamera.y, transform.position.z)) <= 0.02f) {
			tiempo = 0.2f;
		}
		// The tutorial takes the unknown-sample path here, which zooms to the fixed size instead
		// of the circle radius.
		if (esEntrenamiento) {				
			HOTween.To(this.transform, tiempo, new TweenParms()
				.Prop("position", new Vector3(pos2CenterCamera.x, pos2CenterCamera.y, transform.position.z), false)
				.Ease(EaseType.EaseInOutCubic)
				.OnComplete(andNowZoom)
			);
		} else {
			HOTween.To(this.transform, 1, new TweenParms()
				.Prop("position", new Vector3(pos2CenterCamera.x, pos2CenterCamera.y, transform.position.z), false)
				.Ease(EaseType.EaseInOutCubic)
				.OnComplete(andNowZoomDesconocida)
			);
		}
	}
	public void moveCamera2Pos(){
		AUTO_move = true;
		float tiempo = 1;
		if (Vector3.Distance (transform.position, new Vector3 (pos2CenterCamera.x, pos2CenterCamera.y, transform.position.z)) <= 0.02f) {
			tiempo = 0.2f;
		}
		HOTween.To (this.transform, tiempo, new TweenParms ()
			.Prop ("position", new Vector3 (pos2CenterCamera.x, pos2CenterCamera.y, transform.position.z), false)
			.Ease (EaseType.EaseInOutCubic)
			.OnComplete (moveCamera2Pos_ended)
		);
	}

	private void moveCamera2Pos_ended(){
	}

	/// <summary>
	/// AUTO_move blocks new taps until the zoom-out has finished.
	/// </summary>
	private void cameraSizeBack2Normal_ended(){
		AUTO_move = false;
	}

	void andNowZoom(){ 
		cameraZoom = Camera.main.orthographicSize;
		// Zooms so that six radii of the selected circle fit in view.
		plano.GetComponent<Zoom>().ZoomIn(circuloSeleccionado.centro.x, circuloSeleccionado.centro.y, circuloSeleccionado.radio * 6);
	}

	void andNowZoomDesconocida(){ 
		cameraZoom = Camera.main.orthographicSize;
		plano.GetComponent<Zoom>().ZoomIn(pos2CenterCamera.x, pos2CenterCamera.y, fixedZoom4UnknownSample);
	}

	private void cameraSizeBack2Normal(){
		if (GetComponent<GUIController> ().metaLevel == 1 ||
			GetComponent<GUIController> ().metaLevel == 2) {
			return; // Si estamos en la fase 1 o 2 no tenemos que hacer el zoom out porque nunca es visible el sombrero
		}
		// Returns to the size saved in cameraZoom just before the zoom-in.
		HOTween.To(Camera.main, 0.5f, new TweenParms()
				.Prop("orthographicSize",cameraZoom, false)
				.Ease(EaseType.EaseInOutCubic)
				.OnComplete(cameraSizeBack2Normal_ended)
		);
	}


	IEnumerator autoZoom(){
		float final_factor_zoom = .1f;
		Vector3 scale = new Vector3(plano.transform.parent.localScale.x+final_factor_zoom, plano.transform.parent.localScale.y+final_factor_zoom, plano.transform.parent.localScale.z+final_factor_zoom*Time.deltaTime);
		float t = tellMeHowMuch2IncreaseThings ();
		while(t != 0){
			scale -= new Vector3(t,t,t);
			plano.GetComponent<PinchZoom>().scaleFromPosition(scale,infoHit.point);
			// A 5 ms wait is in practice one frame per step, since yields resume no more than once
			// per frame.
			yield return new WaitForSeconds(.005f);
			t = tellMeHowMuch2IncreaseThings ();
		}
		showPieMenu = true;
		if (esEntrenamiento || esTutorial) {
			findCenterOfCircle ();
			moveCamera2Pos ();
		}
	}
		
	private void botonAnimacionError(GameObject boton){
		Camera.main.GetComponent<AudioSource> ().PlayOneShot (fallo, volumen);
		// Eight yoyo loops of 0.1 s each shake the button for about 0.8 s.
		HOTween.To(boton.GetComponent<RectTransform>(), 0.1f, new TweenParms()
			.Prop("eulerAngles",boton.GetComponent<RectTransform>().eulerAngles+new Vector3(0,0,errorShakeOffset), false)
			.Ease(EaseType.EaseInOutCubic)
			.Loops(8,LoopType.Yoyo)
		);
	}

	private void botonAnimacionAcierto(GameObject boton){
	}
	/// <summary>
	/// Returns a step of ±0.01 that shrinks or grows the plane until the top (or bottom) of the
	/// target circle is within 1 px of where the camera probe ray hits. A return of 0 ends the
	/// autoZoom loop.
	/// </summary>
	public float tellMeHowMuch2IncreaseThings(){
		posRadiosSuperiorActual = getCoordenadasTexturaFromCameraSombrero (true);
		// Vector2.zero means the upper probe missed the sample, so the lower probe is tried
		// instead.
		if (Vector2.zero != posRadiosSuperiorActual) {
			if ((esEntrenamiento || esTutorial)) {
				posRadiosSuperiorReal = getPosSuperiorCircunferencia (circuloSeleccionado.centro, circuloSeleccionado.radio, true);
			} else {
				posRadiosSuperiorReal = getPosSuperiorCircunferencia (new Vector2 (
					infoHit.textureCoord.x * texturaPlano.width, 
					infoHit.textureCoord.y * texturaPlano.height), fixedZoom4UnknownSample, true);
			}
			
			if (Mathf.Abs (posRadiosSuperiorActual.y - posRadiosSuperiorReal.y) <= 1) {
				return 0;
			}
			if (posRadiosSuperiorActual.y > posRadiosSuperiorReal.y) {
				return -0.01f;
			} else {
				return 0.01f;
			}
		} else {
			posRadiosSuperiorActual = getCoordenadasTexturaFromCameraSombrero (false);
			if(esEntrenamiento || esTutorial){
				posRadiosSuperiorReal = getPosSuperiorCircunferencia (circuloSeleccionado.centro, circuloSeleccionado.radio, false);
			}else{
				posRadiosSuperiorReal = getPosSuperiorCircunferencia (new Vector2 (
					infoHit.textureCoord.x * texturaPlano.width, 
					infoHit.textureCoord.y * texturaPlano.height), fixedZoom4UnknownSample, false);
			}
			if (Mathf.Abs (posRadiosSuperiorActual.y - posRadiosSuperiorReal.y) <= 1) {
				return 0;
			}

			if (posRadiosSuperiorActual.y < posRadiosSuperiorReal.y) {
				return -0.01f;
			} else {
				if (Mathf.Abs(posRadiosSuperiorActual.y - posRadiosSuperiorReal.y) <= 1) {
					return 0;
				}
				return 0.01f;
			}
		}
	}
		
	private Vector2 getCoordenadasTexturaFromCameraSombrero(bool sombreroArriba){
		screenAspect = (float)Screen.width / (float)Screen.height;
		cameraHeight = GetComponent<Camera>().orthographicSize * 2;
		bounds = new Bounds(
			GetComponent<Camera>().transform.position,
			new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
		if (sombreroArriba) {
			// The probe starts cameraHeight / offsetSombreroRespectoBordeCamara from the edge.
			// With size 2 (height 4) and factor 1.5, that is 2.67 below the top edge.
			posRayoCameraB = new Vector3 (bounds.center.x, (bounds.max.y - cameraHeight / offsetSombreroRespectoBordeCamara), this.transform.position.z+1);
		} else {
			posRayoCameraB = new Vector3 (bounds.center.x, (bounds.min.y + cameraHeight / offsetSombreroRespectoBordeCamara), this.transform.position.z+1);
		}
		int layerMask = 1 << 10;
		// Only layer 10 (the sample) is hit, so UI and icons do not block the probe.
		if (Physics.Raycast (posRayoCameraB, Vector3.forward, out rayoHitBuscaRadios, 10000000f, layerMask)) {
			//Vamos a ver donde encuentra dicho rayo un circulo
			return new Vector2(rayoHitBuscaRadios.textureCoord.x * texturaPlano.width, rayoHitBuscaRadios.textureCoord.y * texturaPlano.height);
		} else {
			// Zero is the "no hit" value, so a hit exactly at texture pixel (0,0) is treated the
			// same as a miss.
			return Vector2.zero;
		}
	}

	private Vector2 getPosSuperiorCircunferencia(Vector2 centro, float radio, bool sombreroArriba){
		if (sombreroArriba) {
			auxY = centro.y + radio;
			return new Vector2 (centro.x, auxY);
		} else {
			auxY = centro.y - radio;
			return new Vector2 (centro.x, auxY);
		}
	}


	/// <summary>
	/// DEBUG. Mirar todos los centros de los circulos
	/// </summary>
	IEnumerator dibujaCentrosCadaXSegundos(){
		while(true){
			yield return new WaitForSeconds(.5f);
			dibujaTodosLosCirculos ();
		}
	}

	public void debugTodosLosCentrosOn(){

	}

	public void debugTodosLosCentrosOff(){
		// StopCoroutine by name stops only coroutines that were started by name.
		StopCoroutine ("dibujaCentrosCadaXSegundos");
		GameObject[] balls = GameObject.FindGameObjectsWithTag ("centroCirculoReferencia");
		foreach (GameObject ball in balls) {
			DestroyImmediate (ball);
		}
		
	}

	private void dibujaTodosLosCirculos(){
		// Old markers are cleared before redrawing, so markers never pile up between runs.
		GameObject[] balls = GameObject.FindGameObjectsWithTag ("centroCirculoReferencia");
		foreach (GameObject ball in balls) {
			DestroyImmediate (ball);
		}
		int index = 0;
		texturaPlano = (Texture2D)plano.GetComponent<Renderer> ().material.mainTexture;
		for (; index < parasitos.Count; index++) {
			Vector2 dif = new Vector2 (infoHit.point.x * ((Circulo)parasitos [index]).centro.x / coordinatesMouseClick.x, infoHit.point.y * ((Circulo)parasitos [index]).centro.y / coordinatesMouseClick.y);
			Vector3 diferenciaEsquinas = plano1_1.transform.position - plano0_0.transform.position; // Diferencia en posicion entre el plano limite superior y inferior del plano
			Vector3 centro = new Vector3 (texturaPlano.width / 2, texturaPlano.height / 2, 0);
		}
	}
}
