/*
 * Holds a reference to one Circulo, reachable through the public field or the matching setter and
 * getter.
 */
using UnityEngine;

public class ParasitoIncognita : MonoBehaviour {

	public Circulo circulo;

	/*
	 * Métodos de la clase ParasitoIncognita
	 */
	
	public void setCirculo (Circulo circulo)
	{
		this.circulo = circulo;
				
	}

	public Circulo getCirculo ()
	{
		return this.circulo;
	}
	

}
