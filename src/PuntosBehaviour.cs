/*
 * Shows a floating score label: myStart sets the text and a positive or negative colour on the
 * first child's Text, tweens the object up 0.1 units while the text fades over one second, and
 * destroys the object when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class PuntosBehaviour : MonoBehaviour {
	public void myStart(string value,bool positive){
		// Index 0 is this object's own Transform, so index 1 is the first child, which must carry
		// the Text.
		Transform[] childs = gameObject.GetComponentsInChildren<Transform>();
		
		childs[1].gameObject.GetComponent<Text>().text = value;
		print(childs[1].gameObject.GetComponent<Text>().color);
		if(positive){
			childs[1].gameObject.GetComponent<Text>().color =  new Color(0.2745098f, 0.7843137f, 0.01960784f) ;//#46c805
			
		}else{
			childs[1].gameObject.GetComponent<Text>().color = new Color (240.0f/255, 18.0f/255, 18.0f/255);
		}
		print(childs[1].gameObject.GetComponent<Text>().color);
		Vector3 to = new Vector3(transform.position.x, transform.position.y+0.1f, transform.position.z);
		HOTween.To(this.transform, 1, new TweenParms().Prop("position",to).Ease(EaseType.EaseOutCirc).OnComplete(done));
		childs[1].gameObject.GetComponent<Text>().CrossFadeAlpha(0.0f, 1.0f, false);

	}
	void done(){
		Destroy(this.gameObject);
	}
}
