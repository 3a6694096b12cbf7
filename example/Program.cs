// The start: plays the engine's part. It builds each scene the way the editor's scene file would,
// loads the splash, runs the frames and takes the player's taps as typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main registers the scene builders by name, loads the splash, then feeds each input line to Do.
/// Do turns the line into touches, a key press, a direct method call or printed state, and Engine
/// is flushed after each line.
/// </summary>
public static class Program
{
	/// <summary>
	/// The game letter is "M" unless the first argument that is not reset gives another; the splash
	/// scene copies it into Bifurcador.typeOfGame.
	/// </summary>
	public static string Letter = "M";
	/// <summary>
	/// This is set when any argument is exactly "reset"; the splash scene copies it into
	/// loadNextScene.reset.
	/// </summary>
	public static bool Reset;

	public static void Main(string[] args)
	{
		Reset = args.Contains("reset");
		// reset is dropped wherever it appears, so "reset T Spanish" and "T Spanish reset" give
		// the same letter and language. A second argument that names no SystemLanguage gives
		// Unknown rather than an error.
		args = args.Where(a => a != "reset").ToArray();
		if (args.Length > 0) Letter = args[0];
		if (args.Length > 1) Engine.Language = Enum.TryParse(args[1], true, out SystemLanguage l) ? l : SystemLanguage.Unknown;
		// Each builder is registered under its scene name before the splash is loaded; a load
		// command names one of these scenes.
		SceneManager.Add("splash", Scenes.Splash);
		SceneManager.Add("MenuPrincipal", Scenes.Menu);
		SceneManager.Add("malariaspot1", Scenes.Game);
		SceneManager.Add("aprendizajeMalaria", Scenes.TutorialMalaria);
		SceneManager.Add("aprendizajeTuber", Scenes.TutorialTuber);
		SceneManager.Add("gallery", Scenes.Gallery);
		SceneManager.Add("itsAllDoneThankYou", Scenes.ThankYou);
		SceneManager.Add("sampleTour", Scenes.SampleTour);
		Engine.Load("splash");
		Engine.Flush();
		string line;
		// The loop ends at the end of input, on quit, or once Engine.Quitting is set. A failing
		// command is reported and the loop goes on, with a flush after every line, failed ones
		// included.
		while (!Engine.Quitting && (line = Console.ReadLine()) != null)
		{
			try { if (!Do(line)) break; }
			catch (Exception e) { Engine.Say("command failed: " + e.Message); }
			Engine.Flush();
		}
		Engine.Flush();
	}

	static bool Do(string line)
	{
		// A word is either a quoted run or a run of non-spaces, with the quotes stripped, so tap
		// "Main menu" gives the two words tap and Main menu.
		List<string> w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToList();
		// Blank lines and lines whose first word starts with # are skipped without being echoed.
		if (w.Count == 0 || w[0].StartsWith("#")) return true;
		Engine.Say("> " + line.Trim());
		// Numbers are read in the invariant culture, so 0.5 parses the same under any locale.
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		Vector2 size = new Vector2(Screen.width, Screen.height);
		switch (w[0])
		{
			case "wait": Engine.Run(F(1)); break;
			case "tap":
				// Three words with a numeric second word give screen pixels, as in tap 300 200.
				// Otherwise the second word names an object, tapped at its centre or, with two
				// more numbers, at that fraction across its box, as in tap Plane 0.25 0.75.
				Vector2 at = w.Count == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? new Vector2(F(1), F(2))
					: ScreenPoint(Named(w[1]), w.Count > 3 ? F(2) : 0.5f, w.Count > 3 ? F(3) : 0.5f);
				// A tap takes two frames at one point: Began, then Ended.
				Finger(at, TouchPhase.Began);
				Finger(at, TouchPhase.Ended);
				break;
			case "swipe":
				// swipe left runs from 70% to 30% of the width along the middle row, and any other
				// word from 30% to 70%. On a screen 1920 wide, left goes from x 1344 to 576.
				float from = w[1] == "left" ? 0.7f : 0.3f;
				Finger(new Vector2(size.x * from, size.y / 2), TouchPhase.Began);
				Finger(new Vector2(size.x * (1 - from), size.y / 2), TouchPhase.Ended);
				break;
			// down and up are the two halves of a touch given as separate commands; up takes
			// Input.mousePosition as its point.
			case "down": Finger(new Vector2(F(1), F(2)), TouchPhase.Began); break;
			case "up": Finger(Input.mousePosition, TouchPhase.Ended); break;
			// key sends only Escape, with no touch, and runs one frame.
			case "key": Input.Queue(null, KeyCode.Escape); Engine.Frame(); break;
			case "internet": Engine.Internet = w[1] == "on"; Engine.Say("internet " + w[1]); break;
			case "load": Engine.Load(w[1]); break;
			case "press":
				Button b = Named(w[1]).GetComponent<Button>();
				// A button that is inactive in the hierarchy or not interactable is reported
				// instead of clicked. If it is interactable, the only reason left is that it is
				// inactive.
				if (b.gameObject.activeInHierarchy && b.interactable) b.onClick.Invoke();
				else Engine.Say(w[1] + " can't be pressed (" + (b.interactable ? "not active" : "not interactable") + ")");
				break;
			case "call": Call(Named(w[1]), w[2], w.Skip(3).ToList()); break;
			case "show":
				// With a name, that one object is shown even if it is inactive; without one, each
				// active root is shown. Children are listed only when active, so an inactive named
				// object prints alone.
				foreach (GameObject g in w.Count > 1 ? new[] { Named(w[1]) } : Engine.Roots) Show(g, "", w.Count > 1);
				foreach (string label in Engine.GuiLabels) Engine.Say("GUI label: " + label);
				break;
			case "prefs": foreach (var p in PlayerPrefs.All) Engine.Say("pref " + p.Key + " = " + p.Value); break;
			case "quit": return false;
			default: Engine.Say("unknown command: " + w[0]); break;
		}
		return true;
	}

	static void Finger(Vector2 at, TouchPhase phase)
	{
		// Each touch is queued and followed by one frame, so every phase gets a frame of its own.
		Input.Queue(new Touch { position = at, phase = phase });
		Engine.Frame();
	}

	/// <summary>An object of the scene by name, active ones first.</summary>
	static GameObject Named(string name) =>
		GameObject.Find(name) ?? Engine.Roots.SelectMany(Engine.Tree).FirstOrDefault(g => g.name == name) ?? throw new Exception("no object named " + name);

	/// <summary>The screen point over the object's box at U,V (0..1 across it), or over its centre.</summary>
	static Vector2 ScreenPoint(GameObject g, float u, float v)
	{
		Collider c = g.GetComponent<Collider>();
		Vector3 world = g.transform.position;
		if (c != null)
		{
			Bounds b = c.bounds;
			// Bounds are in world space, so u and v pick a point across the box's x and y at the
			// box's centre depth. For a 10 by 7.5 box centred at the origin, u 0.25 and v 0.75
			// give (-2.5, 1.875). An object without a collider falls back to its position.
			world = new Vector3(b.min.x + u * b.size.x, b.min.y + v * b.size.y, b.center.z);
		}
		return Camera.main.WorldToScreenPoint(world);
	}

	static void Call(GameObject g, string what, List<string> args)
	{
		string[] parts = what.Split('.');
		// The type is looked up as UnityEngine.Name in the engine's assembly first, then by its
		// bare name in each loaded assembly. First throws if no assembly has it.
		Component c = g.GetComponent(typeof(Component).Assembly.GetType("UnityEngine." + parts[0]) ?? AppDomain.CurrentDomain.GetAssemblies()
			.Select(a => a.GetType(parts[0])).First(t => t != null));
		// This picks the first public method with that name and as many parameters as arguments
		// given, so overloads with the same count are not told apart.
		MethodInfo m = c.GetType().GetMethods().First(x => x.Name == parts[1] && x.GetParameters().Length == args.Count);
		object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		object result = m.Invoke(c, values);
		// Only non-void methods print their result.
		if (m.ReturnType != typeof(void)) Engine.Say("returned " + result);
	}

	static object Convert(string s, Type t)
	{
		// A Texture2D argument names an object whose renderer material supplies the main texture.
		// A Color is r,g,b with an optional alpha that defaults to 1, so 1,0,0 is opaque red.
		// Anything else goes through Convert.ChangeType in the invariant culture.
		if (t == typeof(Texture2D)) return (Texture2D)Named(s).GetComponent<Renderer>().material.mainTexture;
		if (t == typeof(Color))
		{
			float[] c = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1);
		}
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	/// <summary>One line an object: where it is, and what a person would see of it.</summary>
	static void Show(GameObject g, string indent, bool evenInactive)
	{
		// Inactive objects are skipped unless asked for, and child calls always pass false.
		if (!g.activeInHierarchy && !evenInactive) return;
		Transform t = g.transform;
		string s = indent + g.name + (g.activeInHierarchy ? "" : " (inactive)") + (g.tag != "Untagged" ? " [" + g.tag + "]" : "") + " pos " + t.position;
		if (t.eulerAngles != Vector3.zero) s += " rot " + t.eulerAngles;
		if (t.lossyScale != Vector3.one) s += " scale " + t.lossyScale;
		// The first case that matches a component wins, so the specific kinds come before the
		// Renderer and MonoBehaviour cases.
		foreach (Component c in g.GetComponents<Component>())
			switch (c)
			{
				case Text x: s += " text \"" + x.text + "\" alpha " + Alpha(x); break;
				case Image x: s += (x.sprite != null ? " sprite " + x.sprite.name : " image") + " alpha " + Alpha(x); break;
				case TextMesh x: s += " text \"" + x.text + "\""; break;
				case SpriteRenderer x: s += " sprite " + (x.sprite != null ? x.sprite.name : "none"); break;
				case Renderer x when x.sharedMaterial != null:
					Material mat = x.sharedMaterial;
					// Alpha and colour are printed only when they differ from opaque white, with
					// at most two decimals.
					s += " material " + mat.name + (mat.color.a != 1 ? " alpha " + mat.color.a.ToString("0.##", CultureInfo.InvariantCulture) : "");
					if (mat.color.r != 1 || mat.color.g != 1 || mat.color.b != 1) s += " color " + string.Join(",", new[] { mat.color.r, mat.color.g, mat.color.b }.Select(f => f.ToString("0.##", CultureInfo.InvariantCulture)));
					if (mat.mainTexture is Texture2D tex) s += " texture " + tex.name + " " + tex.width + "x" + tex.height + (tex.drawnPixels > 0 ? " drawn " + tex.drawnPixels + "px" : "");
					break;
				case Button x: s += x.interactable ? " button" : " button (not interactable)"; break;
				case Camera x: s += " camera size " + x.orthographicSize.ToString("0.###", CultureInfo.InvariantCulture); break;
				case MonoBehaviour x: s += " +" + x.GetType().Name; break;
			}
		Engine.Say(s);
		foreach (Transform child in t) Show(child.gameObject, indent + "  ", false);
	}

	/// <summary>
	/// The shown alpha is the colour's alpha times the canvas alpha, so 0.5 under a canvas alpha of
	/// 0.5 prints 0.25.
	/// </summary>
	static string Alpha(Graphic g) => (g.color.a * g.canvasAlpha).ToString("0.##", CultureInfo.InvariantCulture);
}
