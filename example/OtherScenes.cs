// Builds the gallery, the thank-you scene (itsAllDoneThankYou) and the sample tour (sampleTour).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Both galleries, hidden until GalleryBehaviour shows the one of the letter; images shrink and tilt away from the centre.</summary>
	public static void Gallery()
	{
		GalleryBehaviour gallery = Build.Camera(typeof(LocalizationLanguage), typeof(GalleryBehaviour)).GetComponent<GalleryBehaviour>();
		GameObject center = Build.Ui("centro", null, 960, 540);
		gallery.galeriaM = GalleryStrip("galeriaM", center);
		gallery.galeriaT = GalleryStrip("galeriaT", center);
		Build.Text("etiqueta", null, 960, 120).gameObject.AddComponent<GalleryLabelLocalization>();
		Build.Button("botonVolver", null, 120, 980, gallery.go2Menu);
	}

	static GameObject GalleryStrip(string name, GameObject center)
	{
		AnimationCurve scale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0.5f));
		AnimationCurve tilt = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1));
		GameObject strip = Build.Ui(name, null, 960, 540);
		for (int i = 0; i < 4; i++)
		{
			Image image = Build.Image(name + "_" + (i + 1), strip, 960 + 480 * i, 540, Build.Sprite(name + "_" + (i + 1)));
			Build.With<GalleryImageBehaviour>(image.gameObject, b => { b.center = center; b.animCurve = scale; b.angleAnimationCurve = tilt; });
		}
		strip.SetActive(false);
		return strip;
	}

	/// <summary>The thank-you message, restart and menu buttons, and the objects that fly up.</summary>
	public static void ThankYou()
	{
		mainBehaviour end = Build.Camera(typeof(LocalizationLanguage), typeof(mainBehaviour)).GetComponent<mainBehaviour>();
		end.text_msg = Build.Text("text_msg", null, 960, 800);
		end.text_restart = Build.Text("text_restart", Build.Button("botonRestart", null, 660, 300, end.restart).gameObject, 660, 300);
		end.text_menu = Build.Text("text_menu", Build.Button("botonMenu", null, 1260, 300, end.menu).gameObject, 1260, 300);
		for (int i = 0; i < 3; i++)
			Build.With<Rigidbody2D>(Build.Obj("gracias" + (i + 1), null, -4 + 4 * i, -4, 0, typeof(Rigidbody2D), typeof(graciasController)), r => r.mass = 20);
	}

	/// <summary>The camera pans the sample rows; the option buttons are hidden until a pan ends.</summary>
	public static void SampleTour()
	{
		MainBehaviour tour = Build.Camera(typeof(LocalizationLanguage), typeof(MainBehaviour), typeof(CameraMoveScript)).GetComponent<MainBehaviour>();
		tour.botones = Build.Ui("botones", null, 960, 100);
		Build.Button("botonOpcion", tour.botones, 960, 100, tour.botonOpcion);
		tour.botones.SetActive(false);
	}
}
