/*
 * Shows and hides a tap-to-continue hint: on activates the object and starts an endless loop that
 * swaps pressed and not-pressed sprites, and off deactivates it.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;
using UnityEngine.UI;


public class tap2continueMovement : MonoBehaviour {
	public Sprite spriteFingerPressed;
	public Sprite spriteFingerNotPressed;
	public Sprite spriteMousePressed;
	public Sprite spriteMouseNotPressed;

	#region Touch to continue
	/// <summary>
	/// Each pass lasts about 1.4 s: 0.2 s before the pressed sprite, 0.2 s pressed, then 1 s
	/// released. Only the mobile variant also scales down to 0.8 and back to 1.
	/// </summary>
	IEnumerator animateTap2Continue(bool mobile) {
		while(true){
			if(mobile){
				HOTween.To(GetComponent<RectTransform>(), 0.2f, new TweenParms().Prop("localScale",new Vector3(0.8f,0.8f,0.8f)).Ease(EaseType.EaseInCirc));
			}
			yield return new WaitForSeconds(0.2f);
			if(mobile){
				GetComponent<Image>().sprite = spriteFingerPressed;
			}else{
				GetComponent<Image>().sprite = spriteMousePressed;
			}
			yield return new WaitForSeconds(0.2f);
			if(mobile){
				GetComponent<Image>().sprite = spriteFingerNotPressed;
			}else{
				GetComponent<Image>().sprite = spriteMouseNotPressed;
			}
			if(mobile){
				HOTween.To(GetComponent<RectTransform>(), 0.2f, new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.EaseOutQuart));

			}
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Returning when the object is already active keeps a second animation loop from starting.
	/// </summary>
	public void on(){
		if(gameObject.activeSelf){
			return;
		}
		gameObject.SetActive(true);
		StartCoroutine(animateTap2Continue(true));
		GetComponent<Image>().sprite =  spriteFingerNotPressed;

		
	}
	public void off(){
		if(!gameObject.activeSelf){
			return;
		}
		StopCoroutine("animateTap2Continue");
		gameObject.SetActive(false);
	}
	#endregion
}
