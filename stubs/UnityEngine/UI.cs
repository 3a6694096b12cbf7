// Stand-in for the Unity engine's UI (not the engine itself): texts, images and buttons kept as
// state; a button is clicked by the host's `press`, which runs what the scene wired to it.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		float fadeFrom = 1, fadeTo = 1, fadeStart, fadeDuration;
		public RectTransform rectTransform => transform as RectTransform;

		/// <summary>Fades the drawn alpha (not the colour) over the duration, in game time.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = canvasAlpha;
			fadeTo = alpha;
			fadeStart = Time.time;
			fadeDuration = duration;
		}
		public float canvasAlpha => fadeDuration <= 0 ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, (Time.time - fadeStart) / fadeDuration);
	}

	public class Text : Graphic { public string text; }
	public class Image : Graphic { public Sprite sprite; }

	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
