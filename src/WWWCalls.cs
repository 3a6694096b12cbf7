/*
 * Runs the game's server work on coroutines: fetching a feedback phrase, saving a score record,
 * logging the sample just played, and choosing the next sample image with its mask.
 * coroutineElegirMuestra takes one of three paths: a built-in tutorial texture, textures from an
 * EDU asset bundle object, or an image URL returned by the getImg cloud function. Each path sizes
 * the plane and then passes mask text to PlayerController.Analizar through cargarMascara. Ids
 * stored in PlayerPrefs by enviaClicks2Server go back to getImg as yaVistas.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System.Collections.Generic;



public class WWWCalls : MonoBehaviour{
	/// <summary>
	/// Sent as "version" with every cloud call; a getImg reply whose state is not "0" sets
	/// version_correcta to false.
	/// </summary>
	public static string VERSION = "40";
	GUIController guiController;
	PlayerController playerController;
	
	public GameObject ParseDimplomatic;
	
	/// <summary>
	/// Start reads this plane width, and each downloaded picture sets the plane's x scale to it
	/// times the picture's aspect ratio, so a 1024 by 512 image doubles it.
	/// </summary>
	float original_plane_width;

	/// <summary>
	/// PlayerPrefs keys holding comma-terminated lists of sample ids already played, one list for
	/// training and one for unknown samples.
	/// </summary>
	public static string key_ids_muestras_entrenamiento_hasta_ahora = "ids_muestras_entrenamiento_hasta_ahora";
	public static string key_ids_muestras_desconocidas_hasta_ahora = "ids_muestras_desconocidas_hasta_ahora";

	//TUTORIAL
	public string fileNameMask4Tutorial;//muestra de tutorial para tutorial

	/// <summary>
	/// Index of the next EDU texture and mask; only cargarMascara advances it, wrapping at the mask
	/// count.
	/// </summary>
	private int edu_cont4samples;

	private GameObject EDU_assetbundle;

	//progress bar
	public float imgLoadingProgress;

	Texture2D texture;
	//aspect ratio of the image
	public float aspectoRatio_picture = 1;
	/// <summary>
	/// References are gathered in Awake, before any Start runs, so Start can read the plane scale
	/// through guiController.
	/// </summary>
	void Awake(){
		guiController = GetComponent<GUIController>();
		playerController= GetComponent<PlayerController>();
		edu_cont4samples = 0;
		EDU_assetbundle = GameObject.Find("EDU_AssetBundle");
	}
	
	void Start () {
		original_plane_width = guiController.plano.transform.localScale.x;
		aspectoRatio_picture = 1;
	}
	public void devolverMensaje(){
		StartCoroutine("coroutineDevolverMensaje");
	}

	public void mandarScore(string name, string email, string team){
		StartCoroutine(coroutineMandarScore(name, email, team));
	}

	public void elegirMuestra(){
		StartCoroutine("coroutineElegirMuestra");
	}

	/// <summary>
	/// A failed or cancelled request is tried once more after a random delay of up to 0.5 s.
	/// </summary>
	IEnumerator coroutineDevolverMensaje(){//coroutine que mostrara el msg de feedback
		// The flag is cleared once the request ends, whether it succeeds or fails, and
		// siguienteTexto is pushed 30 seconds ahead before the request starts.
		guiController.gettingMsgInProgress = true;
		guiController.siguienteTexto = System.DateTime.Now.AddSeconds(30);
		// A phrase cached by an earlier call is shown at once; the new reply is only stored in
		// PlayerPrefs for next time and is not assigned to frase here.
		string oldFrase = PlayerPrefs.GetString("frase",string.Empty);
		if( oldFrase != string.Empty){
			guiController.frase = oldFrase;
		}

		Dictionary<string, object> dictparam = new Dictionary<string, object>();
		dictparam.Add("version", WWWCalls.VERSION);
		dictparam.Add("lang",Camera.main.GetComponent<LocalizationLanguage>().lang);

		var task = ParseCloud.CallFunctionAsync<string>("dameMensaje", dictparam);
		// Polls once per frame so the main thread keeps running while the cloud call is pending.
		while (!task.IsCompleted) {
			yield return null;
		}
		if (task.IsCanceled || task.IsFaulted) {
			yield return new WaitForSeconds( Random.Range(0f,0.5f));
			task = ParseCloud.CallFunctionAsync<string>("dameMensaje", dictparam);
			while (!task.IsCompleted) {
				yield return null;
			}
			// If the retry also fails, the cached phrase stays as it was.
			if (!task.IsCanceled && !task.IsFaulted) {
				PlayerPrefs.SetString("frase",task.Result);
			}
			guiController.gettingMsgInProgress = false;
		} else {
			PlayerPrefs.SetString("frase",task.Result);
			guiController.gettingMsgInProgress = false;
		}
		
	
	}
	
	IEnumerator coroutineMandarScore(string name, string email, string team){//msg pa colocar un record
		// Builds one Marcadores record; the email is attached only when the gdpr preference is 1,
		// so with the default -1 or any other value it is left out.
		ParseObject newRecord = new ParseObject("Marcadores");
		newRecord["score"] = guiController.scoreMuestras;
		newRecord["name"] = name;
		if (PlayerPrefs.GetInt ("gdpr", -1) == 1){
			newRecord["mail"] = email;
		}
		newRecord["score_code"] = team;
		newRecord["unityId"] = SystemInfo.deviceUniqueIdentifier;
		newRecord["level"] = guiController.level;

		var saveTask = newRecord.SaveAsync();
		// Polls every half second until the save completes, is cancelled or faults; the outcome is
		// not read afterwards.
		while (!saveTask.IsCompleted && (!saveTask.IsCanceled && !saveTask.IsFaulted)) {
			yield return new WaitForSeconds(0.5f);
		}
	}
	public void enviaClicks2Server(){
		// Tutorial and EDU samples are never recorded or sent.
		if(playerController.esTutorial || playerController.esEDU){
		   return;
		}


		if(playerController.esEntrenamiento){
			// Appends the current id and a comma, so ids build up across sessions, e.g. "" becomes
			// "24," and then "24,57,".
			string old =  PlayerPrefs.GetString(key_ids_muestras_entrenamiento_hasta_ahora, string.Empty);
			PlayerPrefs.SetString(key_ids_muestras_entrenamiento_hasta_ahora, old + guiController.codigoMuestra + ",");
		}else{
			string old =  PlayerPrefs.GetString(key_ids_muestras_desconocidas_hasta_ahora, string.Empty);
			PlayerPrefs.SetString(key_ids_muestras_desconocidas_hasta_ahora, old + guiController.codigoMuestra + ",");
		}
		// A new ParseDimplomatic instance receives the player's marked points, their count, the
		// sample id and both level values.
		GameObject c = Instantiate(ParseDimplomatic) as GameObject;
		c.GetComponent<ParseDiplomatic>().StartDiplomatics(playerController.puntosParasitos, playerController.puntosParasitos.Count, guiController.codigoMuestra, guiController.level, guiController.metaLevel);

	}
	IEnumerator coroutineElegirMuestra(){
		// Marks the GUI as loading; within this method, only the non-training online path and the
		// version-error path set cargado back to true.
		guiController.estado = 5;//mutex traba mientras carga img
		guiController.cargado = false;
		guiController.gameover = false;
	
		//CHECK IF TUTORIAL
		if(playerController.esTutorial){
			// The tutorial uses a fixed sample id and bundled texture; the empty string makes
			// cargarMascara load fileNameMask4Tutorial from Resources.
			guiController.codigoMuestra = "24"; //ya existe en el server pero pa q no salga como vistas ponemos esta
			guiController.plano.GetComponent<Renderer>().material.color = Color.white;//Input
			guiController.plano.GetComponent<Renderer>().material.mainTexture = guiController.sample4tutorial ; //Input
			StartCoroutine(cargarMascara(string.Empty));
			guiController.plano.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			guiController.plano.GetComponent<Zoom>().Setup();
			
		}else{
			//CHECK IF EDU
			if(playerController.esEDU){
				float contTiempo = Time.time;	
				guiController.codigoMuestra = edu_cont4samples.ToString();
				guiController.plano.GetComponent<Renderer>().material.color = Color.white;
				// Waits in one-second steps until the bundle object has textures, then pads so at
				// least one second has passed since entering this branch, e.g. 0.3 s elapsed waits
				// 0.7 s more.
				while(EDU_assetbundle.GetComponent<CachingLoad>().texturesEDU.Length == 0){
					yield return new WaitForSeconds(1);
				}
				if((Time.time - contTiempo) <= 1){
					yield return new WaitForSeconds(1-(Time.time -contTiempo));
				}
				
				Texture2D texturaEDU = EDU_assetbundle.GetComponent<CachingLoad>().texturesEDU[edu_cont4samples];
				guiController.plano.GetComponent<Renderer>().material.color = Color.white;//Input
				guiController.plano.GetComponent<Renderer>().material.mainTexture = texturaEDU;
				// Aspect ratio is width over height; the zero guard keeps the plane from
				// collapsing when the width is 0.
				aspectoRatio_picture = texturaEDU.width * 1.0f / texturaEDU.height;
				if(aspectoRatio_picture == 0){
					aspectoRatio_picture = 1;
				}
				guiController.plano.transform.localScale = new Vector3(original_plane_width*aspectoRatio_picture, guiController.plano.transform.localScale.y, guiController.plano.transform.localScale.z);
				
				
				// With "EDU", cargarMascara reads the mask at the same index as this texture and
				// then advances edu_cont4samples.
				StartCoroutine(cargarMascara("EDU"));
				guiController.plano.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				guiController.plano.GetComponent<Zoom>().Setup(texturaEDU.width, texturaEDU.height);
				
			}else{
				if(texture!= null){
					// Frees the previously downloaded texture before fetching a new one.
					DestroyImmediate(texture,true);
				}
				float contTiempo = Time.time;			
				
				// The sample id stays "-1" until a reply with state "0" sets the real id.
				guiController.codigoMuestra = "-1";
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("version", WWWCalls.VERSION);
				
				
				// getImg receives the ids already seen in the current mode and whether the sample
				// is for training or is unknown.
				if(playerController.esEntrenamiento){
					dictionary.Add("yaVistas", PlayerPrefs.GetString(WWWCalls.key_ids_muestras_entrenamiento_hasta_ahora, string.Empty));
					dictionary.Add("entrenaOdesco", "entrena");
				}else{
					dictionary.Add("yaVistas", PlayerPrefs.GetString(WWWCalls.key_ids_muestras_desconocidas_hasta_ahora, string.Empty));
					dictionary.Add("entrenaOdesco", "desconocida");
				}
				var task = ParseCloud.CallFunctionAsync<string>("getImg", dictionary);
				
				bool keepWaiting = false;
				string[] resultado_img = null;
				
				// Repeats until a reply splits on ":::"; each attempt allows up to 401 half-second
				// polls, about 200 s, and a new call follows after a random 0.2 to 0.8 s pause.
				while (resultado_img == null) {
					int waitCount = 0;
					while ((!task.IsCompleted && (!task.IsCanceled && (!task.IsFaulted && waitCount <= 400)))) {//should wait almost eternally
						yield return new WaitForSeconds(0.5f);
						waitCount++;
					}
					if (!task.IsCompleted) {
						keepWaiting = true;
					}
					else {
						try {
							// A faulted or cancelled task throws when Result is read, and the
							// catch turns that into another attempt.
							resultado_img = task.Result.Split(new string[] {":::"}, System.StringSplitOptions.None);
						}
						catch (System.Exception) {
							keepWaiting = true;
						}
					}
					//maybe an exception happened or not complete
					if(keepWaiting){
						keepWaiting = false;
						yield return new WaitForSeconds(Random.Range(0.2f, 0.8f));
						task = ParseCloud.CallFunctionAsync<string>("getImg", dictionary);
					}
				}

				// Reply fields in order are state, id, image URL and mask source; state "2" stores
				// allDone and loads the itsAllDoneThankYou scene.
				string stateIMG = resultado_img[0];
				if(stateIMG == "2"){
					PlayerPrefs.SetInt("allDone", 1);
					Application.LoadLevel("itsAllDoneThankYou");
				}
				string id = resultado_img[1]; 
				string foto = resultado_img[2];
				string source = resultado_img[3];

				if(stateIMG == "0"){
					guiController.codigoMuestra = id;			
					
					//not timer. depends on if in training we show ok button or not
					if(playerController.esEntrenamiento){
						// In training the OK button is hidden; for unknown samples it is shown.
						guiController.boton_OK.gameObject.SetActive(false);
					}else{
						guiController.boton_OK.gameObject.SetActive(true);
					}
					WWW img = null;
					// Downloads the image again after any error, reporting progress as a whole
					// percentage every 0.1 s, e.g. progress 0.456 shows 45.
					while (true) {
						img = new WWW(foto);
						imgLoadingProgress = 0;
						//It's not done so when it's done return true
						while (!img.isDone)
						{
							imgLoadingProgress = Mathf.Floor(img.progress * 100);
							//Hang on frame
							yield return new WaitForSeconds(0.1f);
						}
						imgLoadingProgress = 0;
						//Is something wrong?
						if (!string.IsNullOrEmpty(img.error))
						{
							Debug.Log("Error al descargar img de sample");
							Debug.Log(img.error);
							img.Dispose();
			  				continue;
				  
						}
						else
							break;
	
					}

					texture= img.texture;
					guiController.plano.GetComponent<Renderer>().material.color = Color.white;
					guiController.plano.GetComponent<Renderer>().material.mainTexture = texture;
					
					aspectoRatio_picture = texture.width * 1.0f/ texture.height;
					if(aspectoRatio_picture == 0){
						aspectoRatio_picture = 1;
					}
					guiController.plano.transform.localScale = new Vector3(original_plane_width*aspectoRatio_picture, guiController.plano.transform.localScale.y, guiController.plano.transform.localScale.z);
					
					
					guiController.plano.GetComponent<PinchZoom>().setPlanePosition();
					
					//if not in training, state auto to game
					if(playerController.esEntrenamiento){
					
						// Training loads the mask next; otherwise the sample counts as loaded at
						// once and subeNivel runs without a mask.
						StartCoroutine(cargarMascara(source));
					}else{
						GetComponent<GUIController>().cargado = true;
						GetComponent<GUIController>().subeNivel();
					}
					//then destroy the compentch				    
					img.Dispose();
					
					guiController.plano.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					guiController.plano.GetComponent<Zoom>().Setup(texture.width, texture.height);
					
				}else{
					guiController.version_correcta = false;
					GetComponent<GUIController>().cargado = true;
					
				}
				// Pads the online path to at least three seconds, e.g. 1.2 s elapsed waits 1.8 s
				// more.
				if((Time.time - contTiempo) <= 3){
					yield return new WaitForSeconds(3-(Time.time -contTiempo));
				}
			}
		}
	}

	#region Loader sample
	public IEnumerator cargarMascara(string mascaraUrl){
		// Counters and point lists are reset before any mask is parsed, so marks from the previous
		// sample do not carry over.
		playerController.clicks = 0;
		playerController.fallos = 0;
		playerController.parasitos = new ArrayList();
		playerController.puntosParasitos =new ArrayList();
		if(mascaraUrl == string.Empty){
			TextAsset mascara = (TextAsset)Resources.Load(fileNameMask4Tutorial, typeof(TextAsset));

			playerController.Analizar(mascara.text);
		}else{
			if(mascaraUrl == "EDU"){
				TextAsset mascara = EDU_assetbundle.GetComponent<CachingLoad>().masksEDU[edu_cont4samples];
				// Modulo wraps the index, so with 5 masks it goes from 4 back to 0.
				edu_cont4samples = (edu_cont4samples + 1) % EDU_assetbundle.GetComponent<CachingLoad>().masksEDU.Length;
				
				playerController.Analizar(mascara.text);
			}else{
				// Remote masks come from the URL; on a download error Analizar is not called, so
				// the lists stay empty.
				WWW mascara = new WWW (mascaraUrl);
				yield return mascara;
				if (string.IsNullOrEmpty (mascara.error)){
					playerController.Analizar (mascara.text);
				}
				mascara.Dispose();
			}
		}

		
	}
	#endregion
}
