/*
 * Downloads an asset bundle, or loads it from Unity's cache, and fills texturesEDU with textures
 * and masksEDU with text masks for the current game type. Start builds the URL from the
 * Bifurcador's typeOfGame. It starts the download by itself only when an earlier success saved the
 * EDU preference as 1. DownloadEDU keeps the object alive across scenes and runs the
 * DownloadAndCache coroutine. That coroutine reports progress, success and errors to the main
 * camera's MenuController, and DisplayError resets the shared flags. desactivarEDU undoes the
 * saved state and clears the cache.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;





public class CachingLoad : MonoBehaviour
{
			[Tooltip("XXX se reemplazara por M o T ")]
			public string BundleURL;
			
			[Tooltip("XXX se reemplazara por M o T ")]
			public string BundleURL_ANDROID;
			[Tooltip("XXX se reemplazara por M o T ")]
			public string BundleURL_PC;
			[Tooltip("XXX se reemplazara por M o T ")]
			public string BundleURL_iOS;

			public string AssetName;
			public int version;
			public int versionANDROID;
			public int versionPC;
			public int versioniOS;

			public GameObject celulaPlay;
			public GameObject celulaConcurso;
			
			/// <summary>
			/// This flag is static, so every instance shares it. It makes the automatic download in
			/// Start run at most once per session, even when the scene recreates this object.
			/// </summary>
			private static bool alreadyCreated = false;
			
			private AssetBundle bundle;
			
			public int numMuestrasEDU = 0;
			[HideInInspector]
			public Texture2D[] texturesEDU = null;
			[HideInInspector]
			public TextAsset[] masksEDU = null;


			
			public Text porcentajeLoading;
			public Text textInfo;
			public Text textDone;
			
			private WWW _www;
			private bool showProgress = false;
			
			private bool downloading = false;

		    private GameObject bifurcador;

		    private string typeOfGame = string.Empty;
			
			
			
			
			void Start() 
			{
						bifurcador =  GameObject.Find("Bifurcador");
						typeOfGame = bifurcador.GetComponent<Bifurcador>().typeOfGame;

						// The "XXX" in BundleURL_ANDROID becomes the game type, and any value
						// other than "T" falls back to "M". With typeOfGame "T", the XXX in the
						// URL becomes T.
						if (typeOfGame == "M")
						{
									BundleURL = BundleURL_ANDROID.Replace("XXX","M");
						}
						else if (typeOfGame == "T")
						{
									BundleURL = BundleURL_ANDROID.Replace("XXX","T");
						}
						else
						{
									//por default si algo falla
									BundleURL = BundleURL_ANDROID.Replace("XXX","M");
						}
				
						// EDU is set to 1 only after a successful load, so later launches reload
						// the bundle from cache by themselves.
						if (PlayerPrefs.GetInt("EDU", 0)==1 && alreadyCreated==false)
						{
									print("dont destroy, y descarga");
									alreadyCreated = true;
									DownloadEDU();
						}
						else
						{
									//si esta desactivda no se hace nada
						}
						
			}
			

			void Update()
			{
						if(showProgress)
						{
									// The progress value runs from 0 to 1 and is truncated after
									// scaling. A progress of 0.456 shows as "45%".
									porcentajeLoading.text = (int)(getProgressDownloading() * 100) + "%";
						}
			}
			
			public void DownloadEDU()
			{
						print (":::vamos 1");

						

						// This keeps a second coroutine from starting while one is running. The
						// flag is cleared on success or in DisplayError, so a failed attempt can
						// be retried.
						if (downloading == true)
						{
									return;
						}
						else
						{
									
						}

						// Setup must run before the coroutine starts, so the object and its
						// coroutine survive a scene change in the middle of a download.
						Setup();

						
						StartCoroutine(DownloadAndCache());


						print (":::vamos 2");

						
			}
			
			private System.Collections.IEnumerator DownloadAndCache()
			{

						print ("::: DownloadAndCache "+BundleURL);
						downloading = true;

						if (Camera.main.GetComponent<MenuController>() != null)
						{
									Camera.main.GetComponent<MenuController>().EDU_downloading_msg();								
						}

						
						// Wait for the Caching system to be ready
						while (!Caching.ready)
						{
									yield return null;
						}

			
						// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
						using(_www = WWW.LoadFromCacheOrDownload(BundleURL, version))
						{
									// When the URL and version match a cached copy, that copy is
									// used. A different version number downloads the bundle again.
									if(porcentajeLoading != null)
									{
												showProgress = true;
												porcentajeLoading.gameObject.SetActive(true);
									}	
					
									yield return _www;
					
									// Handle errors
									if(!string.IsNullOrEmpty(_www.error))
									{
												print ("::: WWW ERROR: "+_www.error);
												// Every failure path ends the coroutine through
												// DisplayError, which resets downloading,
												// showProgress and _www.
												StartCoroutine("DisplayError");

												yield break;
									}

									if(porcentajeLoading != null)
									{
												showProgress = false;
												porcentajeLoading.gameObject.SetActive(false);
									}									

									print(_www.assetBundle==null);

									//get the bundle
									AssetBundle bundle = null;
									
									// If the read throws, the error is shown and the coroutine ends.
									try
									{
												bundle = _www.assetBundle;
									}
									catch
									{
												StartCoroutine("DisplayError");
												yield break;
									}
									

									
									if(bundle==null)
									{
												StartCoroutine("DisplayError");
												yield break;
									}
									print ("::: A1");

									// The arrays are sized by numMuestrasEDU, but the code fills
									// fixed indices 0 to 5. If numMuestrasEDU is below 6, the
									// assignment throws and the catch below reports an error.
									// Asset names join the game type with a suffix, so "M" gives
									// "M_EDU3" and "M_MASK3".
									texturesEDU =  new Texture2D[numMuestrasEDU];
									masksEDU = new TextAsset[numMuestrasEDU];
									
									try
									{
												texturesEDU[0] = bundle.LoadAsset((typeOfGame+"_EDU0")) as Texture2D;
												texturesEDU[1] = bundle.LoadAsset((typeOfGame+"_EDU1")) as Texture2D;
												texturesEDU[2] = bundle.LoadAsset((typeOfGame+"_EDU2")) as Texture2D;
												texturesEDU[3] = bundle.LoadAsset((typeOfGame+"_EDU3")) as Texture2D;
												texturesEDU[4] = bundle.LoadAsset((typeOfGame+"_EDU4")) as Texture2D;
												texturesEDU[5] = bundle.LoadAsset((typeOfGame+"_EDU5")) as Texture2D;

												masksEDU[0] = bundle.LoadAsset((typeOfGame+"_MASK0")) as TextAsset;
												masksEDU[1] = bundle.LoadAsset((typeOfGame+"_MASK1")) as TextAsset;
												masksEDU[2] = bundle.LoadAsset((typeOfGame+"_MASK2")) as TextAsset;
												masksEDU[3] = bundle.LoadAsset((typeOfGame+"_MASK3")) as TextAsset;
												masksEDU[4] = bundle.LoadAsset((typeOfGame+"_MASK4")) as TextAsset;
												masksEDU[5] = bundle.LoadAsset((typeOfGame+"_MASK5")) as TextAsset;										
									}
									catch
									{
												// Unload(false) frees the bundle but keeps the
												// assets already loaded, so the arrays stay usable
												// after this.
												bundle.Unload(false);
												StartCoroutine("DisplayError");
												yield break;
									}
									
									bundle.Unload(false);
									
									PlayerPrefs.SetInt("EDU",1);

									if (Camera.main.GetComponent<MenuController>() != null)
									{
												Camera.main.GetComponent<MenuController>().EDU_downloading_msg_done();

												// The menu shows the done message for one second
												// before it switches the EDU icon on.
												yield return new WaitForSeconds(1);


												Camera.main.GetComponent<MenuController>().EDU_icon_ON();							
									}


									// This is set here as well, so a download started through
									// DownloadEDU also stops the automatic download in Start.
									alreadyCreated = true;

									
									 downloading = false;
									 // With _www null, getProgressDownloading returns 0.
									 _www = null;
						}
			}
			
			
			/// <summary>
			/// This clears the flag and the loaded arrays, and empties Unity's whole cache. A later
			/// DownloadEDU has to fetch the bundle again.
			/// </summary>
			public void desactivarEDU()
			{
						PlayerPrefs.SetInt("EDU",0);
			
						texturesEDU = null;
						masksEDU = null;
			
						Caching.ClearCache();
			}
			
			
			
			private void Setup()
			{
						DontDestroyOnLoad(this.gameObject);
						showProgress = false;
			}
			
			
			

			/// <summary>
			/// The state reset and the hidden counter happen on every call. The "Error" and retry
			/// messages, each shown for 1.5 seconds, and the menu reset appear only while the
			/// menu's EDU warning window is open.
			/// </summary>
			private System.Collections.IEnumerator DisplayError()
			{
						print ("diplay errrorrrrrrrr");

						downloading = false;
						showProgress = false;
						_www = null;
						if(porcentajeLoading != null)
						{
									porcentajeLoading.gameObject.SetActive(false);
						}

						
						//si esta desplegada la ventana... 
			if (Camera.main.GetComponent<MenuController>() != null && Camera.main.GetComponent<MenuController>().ventanaAvisoEDU.gameObject.activeSelf==true)
						{
								porcentajeLoading.gameObject.SetActive(true);
					
								porcentajeLoading.text = "Error";
								yield return new WaitForSeconds(1.5f);
					
								porcentajeLoading.text = "please trying again";
								yield return new WaitForSeconds(1.5f);
					
								porcentajeLoading.text = string.Empty;
								porcentajeLoading.gameObject.SetActive(false);
								
								
								print ("diplay errrorrrrrrrr 11");
								Camera.main.GetComponent<MenuController>().EDU_reset_window_msgs();
						}

			}

			public float getProgressDownloading()
			{
						// Returns 0 when no download is running. Otherwise it returns the WWW
						// progress, from 0 to 1.
						if (_www==null || !string.IsNullOrEmpty(_www.error))
						{
									return 0.0f;
						}
						else
						{
									return _www.progress;
						}
			}
}
