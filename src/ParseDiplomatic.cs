/*
 * Sends the player's parasite clicks for one sample to the Parse cloud function saveClicks, then
 * destroys its own game object. StartDiplomatics stores the click list, sample code, level and
 * phase, takes GUIController from the main camera, and starts sendClick2Parse, which serializes
 * and scores the clicks and resends until the call succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 
using System.Globalization;
using System.Threading.Tasks;
using Parse;

public class ParseDiplomatic : MonoBehaviour {
	
	int numParasitos2Send;
	int level;
	int metafase;
	
	
	ArrayList parasitos;
	string codigoMuestra;
	bool getMuestraBack= false;
	
	GUIController guiController;

	/// <summary>
	/// Only the first numParasitos2Send entries of parasitos are read, so the count must not exceed
	/// the list size and each of those entries must be a Circulo.
	/// </summary>
	public void StartDiplomatics(ArrayList parasitos,int numParasitos2Send,string codigoMuestra, int level, int metafase)
	{
		guiController = Camera.main.GetComponent<GUIController>();

		this.parasitos = parasitos;
		this.numParasitos2Send = numParasitos2Send;
		this.codigoMuestra = codigoMuestra;
		this.level = level;
		this.metafase = metafase;

		StartCoroutine("sendClick2Parse");
	}

	public void GetSample()
	{
		StartCoroutine("ask4Sample");
	}

	public IEnumerator sendClick2Parse()
	{
		int detected=0;
		string matrix="[";
		
		for (int i=0; i<numParasitos2Send; i++)
		{
			
			
			Circulo c = (Circulo) this.parasitos[i];
			
			
			// Invariant culture keeps the dot as decimal separator; two clicks give
			// [{"x":1.5,"y":2,"n":1},{"x":3,"y":0.25,"n":5}].
			matrix+=
				
				"{"+'"'+"x"+'"'+":"+c.x.ToString(CultureInfo.InvariantCulture)+","+'"'+"y"+'"'+":"+c.y.ToString(CultureInfo.InvariantCulture)+",\"n\":"+c.numParasites+"}";
			if((i+1)<numParasitos2Send)
			{
				matrix+=",";
			}
			
			
			// Level 2 counts every click. Level 1 skips clicks whose count equals the negated
			// phase-1 code. Levels 3 and 4 turn counts 1, 2, 5 and 10 into 1, 3, 8 and 10, and add
			// nothing for other values.
			switch(guiController.metaLevel)
			{
			case 1:
				if(c.numParasites!=-PlayerController.CODIGO_BBDD_NUM_PARASITOS_CLICKS_Fases1)
				{detected ++;}
				break;
			case 2:
				detected++;
				break;
				
			case 3:
				if(c.numParasites>=0)
				{	switch (c.numParasites)
					{
					case 1:
						detected++;
						break;
					case 2:
						detected+=3;
						break;
					case 5:
						detected+=8;
						break;
					case 10:
						detected+=10;
						break;
					}
				}
				break;
				
			case 4:
				switch (c.numParasites)
				{
				case 1:
					detected++;
					break;
				case 2:
					detected+=3;
					break;
				case 5:
					detected+=8;
					break;
				case 10:
					detected+=10;
					break;
				}
				break;
			}
		}
		
		matrix+="]";
		
		
		
		var dict = new Dictionary<string, object>();
		dict.Add("jugador", SystemInfo.deviceUniqueIdentifier);	
		dict.Add("muestra", codigoMuestra);

		// Phases 1 and 3 report sample type 0; every other phase reports 1.
		if(metafase==1 || metafase==3)
		{
			dict.Add("typeOfSample", 0);	
		}
		else
		{
			dict.Add("typeOfSample", 1);
		}
		dict.Add("level", level);
		dict.Add("detected", detected);
		dict.Add("typeOfClick", 0);		//parasite			
		dict.Add("clicks",matrix);
		dict.Add("lang", PlayerPrefs.GetString("lang",""));
		dict.Add("fase", metafase);
		dict.Add("version", System.Convert.ToInt16(WWWCalls.VERSION));
		dict.Add("platform", "android");
		
		
		Task saveParasitos = ParseCloud.CallFunctionAsync<string>("saveClicks",dict);
		// The counter never advances, so the loop ends only through the break after a successful
		// call; each failure waits up to half a second and resends the same dictionary.
		for(int j=0;j<1;)
		{
			while (!saveParasitos.IsCompleted && !saveParasitos.IsCanceled && !saveParasitos.IsFaulted)
			{
				yield return new WaitForSeconds(0.5F);
			}
			
			if (saveParasitos.IsCompleted && !saveParasitos.IsFaulted && !saveParasitos.IsCanceled)
			{
				autodestruccion();
				break;
			}
			else
			{
				yield return new WaitForSeconds(Random.Range(0f,0.5f));
				saveParasitos = ParseCloud.CallFunctionAsync<string>("saveClicks",dict);
			}
		}
	}
	private void autodestruccion()
	{
		DestroyImmediate (this.gameObject);
	}
}
