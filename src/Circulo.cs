/*
 * A circle, with centre, radius and parasite count, that tests points. contiene is true only when
 * the point is strictly inside the radius and the count equals num or num + 100. Example: count
 * 103, num 3, radius 2, distance 1.5 gives true. x and y are copied from the centre when it is
 * built; setting them later does not move centro, which every test uses.
 */
using UnityEngine;

public class Circulo
{
    public float x { set; get; }
    public float y { set; get; }
    public float radio;
    public int numParasites{ set; get; }
    public Vector2 centro;

    public Circulo(float x, float y, float radio, int numParasites)
    {
      this.radio = radio;
      this.numParasites = numParasites;
      this.x = x;
      this.y = y;
      centro = new Vector2(x, y);
    }

    public Circulo(Vector2 centro, float radio, int numParasites){
      this.centro = centro;
      this.radio = radio;
      this.numParasites = numParasites;
      this.x = centro.x;
      this.y = centro.y;
    }

    
    // este es importante, primero miramos si esta lo suficientemente cerca, y luego miramos que numero de parasitos es el padre...
    public bool contiene(Vector2 punto, int num)
    {
      return ( radio > Vector2.Distance(centro, punto) && (numParasites == num || numParasites == num + 100) );
    }

    //Para la localización de elementos tipo catalogo
    public float distancia(Vector2 punto){
      return Vector2.Distance(centro, punto);
    }

    public bool amICloseToThis(Vector2 punto){
      // Distance check alone, ignoring the parasite count.
      return ( radio > Vector2.Distance(centro, punto) );
    }

     public string letMeKnowWhatIsGoingOn(Vector2 punto, int num){
        return  "===>> " + Vector2.Distance(centro, punto).ToString() + "  " +  numParasites.ToString() +  " " +  num.ToString();
    }

    public override string ToString()
		{
      return "centro: " + centro.ToString() + "   radio: " + radio.ToString() + "  numParasites: " + numParasites;
    }
}
