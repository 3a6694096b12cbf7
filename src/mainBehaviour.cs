/*
 * End screen: it reports a view named "PantallaFinal" to analytics and fills its three texts from
 * the main camera's localization table. Its buttons return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;


public class mainBehaviour : MonoBehaviour 
{
	public Text text_restart;
	public Text text_menu;
	public Text text_msg;

	private GameObject bifurcador;



	
	private void Awake()
	{
		bifurcador =  GameObject.Find("Bifurcador");
	}
	
	
	
	private void Start () 
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView ("PantallaFinal");
        // Each key must exist in localizationPairs, or the lookup fails.
        LocalizationLanguage loc = Camera.main.GetComponent<LocalizationLanguage>();
        text_restart.text = loc.localizationPairs["allDone_button_restart"];
        text_menu.text = loc.localizationPairs["allDone_button_menu"];
        text_msg.text = loc.localizationPairs["allDoneText"];


    }

    /// <summary>
    /// Restart resets the level and completion flags and empties both stored sample id lists before
    /// it loads the main menu, so play starts over. menu() loads the same scene but keeps saved
    /// progress.
    /// </summary>
    public void restart()
	{
		
		PlayerPrefs.SetInt("level", 0);
		PlayerPrefs.SetInt("allDone", 0);
		
		PlayerPrefs.SetString(WWWCalls.key_ids_muestras_desconocidas_hasta_ahora,string.Empty);
		PlayerPrefs.SetString(WWWCalls.key_ids_muestras_entrenamiento_hasta_ahora,string.Empty);
		
		Application.LoadLevel("MenuPrincipal");
	}

	public void menu()
	{
		Application.LoadLevel("MenuPrincipal");
	}
}
