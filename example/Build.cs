// The pieces that the scenes in example/ are built from, the way the editor's scene files hold them.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
	/// <summary>An object at a place under a parent (world position), with the components given.</summary>
	public static GameObject Obj(string name, GameObject parent, float x, float y, float z, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>An object with a box collider of the given size (a tappable cell, a sample plane).</summary>
	public static GameObject Box(string name, GameObject parent, float x, float y, float z, float w, float h, string tag = "Untagged", int layer = 0)
	{
		GameObject g = Obj(name, parent, x, y, z, typeof(MeshRenderer));
		g.AddComponent<BoxCollider>().size = new Vector3(w, h, 0.1f);
		g.tag = tag;
		g.layer = layer;
		return g;
	}

	public static T With<T>(GameObject g, Action<T> set) where T : Component
	{
		T c = g.GetComponent<T>() ?? g.AddComponent<T>();
		set(c);
		return c;
	}

	/// <summary>A UI element: positions are screen pixels.</summary>
	public static GameObject Ui(string name, GameObject parent, float x, float y) => Obj(name, parent, x, y, 0, typeof(RectTransform));
	public static Text Text(string name, GameObject parent, float x, float y, string text = "") => With<Text>(Ui(name, parent, x, y), t => t.text = text);
	public static Image Image(string name, GameObject parent, float x, float y, Sprite sprite = null) => With<Image>(Ui(name, parent, x, y), i => i.sprite = sprite);
	public static Button Button(string name, GameObject parent, float x, float y, UnityAction onClick)
	{
		Button b = With<Button>(Ui(name, parent, x, y), _ => { });
		b.gameObject.AddComponent<Image>();
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	public static Material Mat(string name, Color? color = null) => new Material(name) { color = color ?? Color.white };
	public static AudioClip Clip(string name) => new AudioClip(name);
	/// <summary>Missing art: a blank placeholder of the given name.</summary>
	public static Sprite Sprite(string name) => UnityEngine.Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), Vector2.zero);
	/// <summary>A file: URL of the stand-ins' data beside the program.</summary>
	public static string Url(string relative) => "file://" + Path.Combine(Engine.DataPath, relative);

	public static GameObject Camera(params Type[] components)
	{
		GameObject g = Obj("Main Camera", null, 0, 0, -10, typeof(Camera));
		g.tag = "MainCamera";
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}
}

public static partial class Scenes
{
	/// <summary>The first scene: the kept "Bifurcador" with the start command's letter, and the splash's loadNextScene.</summary>
	public static void Splash()
	{
		Build.With<Bifurcador>(Build.Obj("Bifurcador", null, 0, 0, 0), b => b.typeOfGame = Program.Letter);
		Build.With<loadNextScene>(Build.Obj("Splash", null, 0, 0, 0), l => l.reset = Program.Reset);
	}
}
