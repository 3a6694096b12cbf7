using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Runs the game scene's rounds: picks the kind of sample for the level, asks WWWCalls for it,
/// keeps the round's time, and moves the level on when a sample is done. It sits on the Main Camera
/// beside PlayerController and WWWCalls.
/// </summary>
public class GUIController : MonoBehaviour {

	public string typeOfGame;
	public int level;
	/// <summary>
	/// The phase of the round: 1 and 3 are training samples with a mask, 2 and 4 unknown samples.
	/// Phases 3 and 4 start at FIRST_LEVEL_WITH_FASE3.
	/// </summary>
	public int metaLevel;
	public int FIRST_LEVEL_WITH_FASE3 = 3;

	/// <summary>
	/// 0 while the player is tapping, 4 once the sample is over, 5 while a sample loads.
	/// </summary>
	public int estado = 5;
	public bool pausa = false;
	public bool cargado = false;
	public bool gameover = false;
	public bool version_correcta = true;
	public int primeraVez;
	public string codigoMuestra;
	public int scoreMuestras;

	public GameObject plano;
	public GameObject loading_screen;
	public Texture2D sample4tutorial;
	public Button boton_OK;
	public GameObject[] assets4PrimeraVez;
	public GameObject puntosPrefab;

	public float tiempoPorMuestra = 60f;
	public float pausaEntreMuestras = 1.5f;
	private float tiempoFin;

	public bool gettingMsgInProgress = false;
	public System.DateTime siguienteTexto;
	public string frase = string.Empty;

	public Text textoTiempo;
	public Text textoPuntos;
	public Text textoFrase;

	private PlayerController playerController;
	private WWWCalls wwwCalls;

	void Awake () {
		typeOfGame = GameObject.Find("Bifurcador").GetComponent<Bifurcador>().typeOfGame;
		level = PlayerPrefs.GetInt("level", 0);
		primeraVez = PlayerPrefs.GetInt("primeraVez", 1);
		playerController = GetComponent<PlayerController>();
		wwwCalls = GetComponent<WWWCalls>();
	}

	void Start () {
		// The first-game hints show only until the first hit ever.
		foreach (GameObject hint in assets4PrimeraVez) {
			hint.SetActive(primeraVez == 1);
		}
		StartCoroutine("primeraMuestra");
	}

	/// <summary>
	/// Waits one frame, so that every Start of the scene has run before the first round.
	/// </summary>
	IEnumerator primeraMuestra () {
		yield return null;
		nuevaMuestra();
	}

	/// <summary>
	/// A new round at the current level: the tutorial sample while primeraVez is 1, else the EDU
	/// samples when EDU is on, else a sample from the server.
	/// </summary>
	void nuevaMuestra () {
		if (!version_correcta) {
			return;
		}
		// The icons go with the holders that PlayerController made for them under the plane.
		foreach (GameObject icono in GameObject.FindGameObjectsWithTag("Parasitos")) {
			Destroy(icono.transform.parent == plano.transform ? icono : icono.transform.parent.gameObject);
		}
		loading_screen.SetActive(true);
		boton_OK.gameObject.SetActive(false);
		playerController.showPieMenu = false;
		// A round that timed out while zoomed in leaves AUTO_move set, which would block every tap.
		playerController.AUTO_move = false;
		// Unknown samples load no mask, so the last round's taps must not be sent again with them.
		playerController.puntosParasitos = new ArrayList();

		playerController.esTutorial = primeraVez == 1;
		playerController.esEDU = !playerController.esTutorial && PlayerPrefs.GetInt("EDU", 0) == 1;

		// Tutorial and EDU rounds always train; otherwise even levels train and odd levels are unknown.
		metaLevel = level < FIRST_LEVEL_WITH_FASE3 ? 1 : 3;
		if (!playerController.esTutorial && !playerController.esEDU && level % 2 == 1) {
			metaLevel++;
		}
		playerController.esEntrenamiento = metaLevel % 2 == 1;

		wwwCalls.elegirMuestra();
	}

	void Update () {
		// The server said this version is outdated: back to the menu.
		if (!version_correcta) {
			Application.LoadLevel("MenuPrincipal");
			return;
		}

		if (estado == 0 && !pausa) {
			float quedan = tiempoFin - Time.time;
			textoTiempo.text = Mathf.Ceil(Mathf.Max(quedan, 0)).ToString();

			// Time is up: the taps go to the server and the same level starts again.
			if (quedan <= 0) {
				gameover = true;
				estado = 4;
				wwwCalls.enviaClicks2Server();
				StartCoroutine("siguienteMuestra");
			}
		}

		if (!gettingMsgInProgress && System.DateTime.Now >= siguienteTexto) {
			wwwCalls.devolverMensaje();
		}
		textoFrase.text = frase;
		textoPuntos.text = scoreMuestras.ToString();
	}

	/// <summary>
	/// The sample is ready: the loading screen goes and the round's time starts.
	/// </summary>
	public void subeNivel () {
		loading_screen.SetActive(false);
		estado = 0;
		gameover = false;
		tiempoFin = Time.time + tiempoPorMuestra;
	}

	/// <summary>
	/// Adds seconds to the round's time; a negative value takes them off.
	/// </summary>
	public void penalizaTiempo (int segundos) {
		tiempoFin += segundos;
		if (segundos != 0) {
			mostrarPuntos(segundos + "s", segundos > 0);
		}
	}

	/// <summary>
	/// The sample is done: its taps are sent, the score and the level go up, and the next round
	/// starts after a short pause.
	/// </summary>
	public void partidaTerminadaSatisfactoriamente () {
		wwwCalls.enviaClicks2Server();
		scoreMuestras++;
		level++;
		PlayerPrefs.SetInt("level", level);
		mostrarPuntos("+1", true);
		StartCoroutine("siguienteMuestra");
	}

	/// <summary>
	/// The OK button of an unknown sample: the player has marked all there is to mark.
	/// </summary>
	public void clickBotonOK () {
		boton_OK.gameObject.SetActive(false);
		estado = 4;
		partidaTerminadaSatisfactoriamente();
	}

	public void hideAssets4PrimeraVez () {
		foreach (GameObject hint in assets4PrimeraVez) {
			hint.SetActive(false);
		}
		primeraVez = 0;
		PlayerPrefs.SetInt("primeraVez", 0);
	}

	IEnumerator siguienteMuestra () {
		yield return new WaitForSeconds(pausaEntreMuestras);
		nuevaMuestra();
	}

	private void mostrarPuntos (string valor, bool positivo) {
		GameObject puntos = Instantiate(puntosPrefab, new Vector3(transform.position.x, transform.position.y, plano.transform.position.z - 11), Quaternion.identity) as GameObject;
		puntos.GetComponent<PuntosBehaviour>().myStart(valor, positivo);
	}
}
