// Builds the game scene "malariaspot1": the sample plane, the icon prefabs, the pie menu, the round's screens and the background.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Game()
	{
		// PlayerController, GUIController and WWWCalls all live on the camera; the objects built
		// below are handed to them at the end of this method, once each one exists.
		GameObject cam = Build.Camera(typeof(PlayerController), typeof(GUIController), typeof(WWWCalls), typeof(LocalizationLanguage), typeof(AudioSource));
		PlayerController player = cam.GetComponent<PlayerController>();
		GUIController gui = cam.GetComponent<GUIController>();

		// The plane hangs under a parent at z 10, which the player receives as parent4PinchZoom.
		// The plane's 10 by 7.5 box collider sits on layer 10, apart from the default layer.
		GameObject pinchParent = Build.Obj("PlaneParent", null, 0, 0, 10);
		GameObject plane = Build.Box("Plane", pinchParent, 0, 0, 10, 10, 7.5f, "Untagged", 10);
		plane.GetComponent<MeshRenderer>().sharedMaterial = Build.Mat("Muestra");
		plane.AddComponent<Zoom>();
		plane.AddComponent<PinchZoom>();
		// These two markers sit half the box's width and height from its centre, at (-5, -3.75)
		// and (5, 3.75), so they mark its opposite corners. Moving or resizing the plane means
		// moving them too.
		GameObject corner0 = Build.Obj("plano0_0", plane, -5, -3.75f, 10);
		GameObject corner1 = Build.Obj("plano1_1", plane, 5, 3.75f, 10);

		// Icon builds each icon once and returns it through Engine.Asset. The three icons then go
		// to the player as virusCorrecto, virusError and virusIncognita.
		GameObject iconRight = Icon("IconoAcierto");
		GameObject iconWrong = Icon("IconoFallo");
		GameObject iconUnknown = Icon("IconoIncognita");
		iconUnknown.AddComponent<ParasitoIncognita>();
		// Only the unknown-parasite icon gets the ParasitoIncognita script and a collider, 3 by 3.
		iconUnknown.AddComponent<BoxCollider>().size = new Vector3(3, 3, 0.1f);
		GameObject circle = Engine.Asset(Build.Obj("CirculoReferencia", null, 0, 0, 0, typeof(SpriteRenderer)));
		circle.GetComponent<SpriteRenderer>().sprite = Build.Sprite("CirculoReferencia");
		GameObject diplomatic = Engine.Asset(Build.Obj("ParseDiplomatic", null, 0, 0, 0, typeof(ParseDiplomatic)));
		// The Text child is added before Engine.Asset is called on the object, so the points asset
		// holds its label.
		GameObject points = Build.Obj("Puntos", null, 0, 0, 0, typeof(PuntosBehaviour));
		Build.Text("Texto", points, 0, 0);
		Engine.Asset(points);

		// The four range buttons sit 200 pixels left or right and 200 up or down from the menu's
		// centre at (960, 540). The hide button is on the centre itself.
		GameObject pie = Build.Ui("PieMenu", null, 960, 540);
		Button range1 = Build.Button("BotonRacimo1", pie, 760, 740, player.clickRacimo1);
		Button range2 = Build.Button("BotonRacimo2_4", pie, 1160, 740, player.clickRacimo2_4);
		Button range5 = Build.Button("BotonRacimo5_10", pie, 760, 340, player.clickRacimo5_10);
		Button range10 = Build.Button("BotonRacimo10_", pie, 1160, 340, player.clickRacimo10_);
		Button hide = Build.Button("BotonHidePieMenu", pie, 960, 540, player.clickBotonHidePieMenu);
		// The dirt and not-enough buttons share one spot and one handler, and both start hidden.
		// The whole menu is then hidden as well.
		Button dirt = Build.Button("BotonGuarrato", pie, 960, 760, player.clickBotonHidePieMenu);
		Button notEnough = Build.Button("BotonInsuficiente", pie, 960, 760, player.clickBotonHidePieMenu);
		dirt.gameObject.SetActive(false);
		notEnough.gameObject.SetActive(false);
		pie.SetActive(false);

		GameObject loading = Build.Image("PantallaCarga", null, 960, 540).gameObject;
		// The OK button's click goes to the GUI controller, and the button starts hidden.
		Button ok = Build.Button("BotonOK", null, 1800, 120, gui.clickBotonOK);
		ok.gameObject.SetActive(false);
		GameObject hint = Build.Image("PistaPrimeraVez", null, 960, 900).gameObject;

		GameObject background = Build.Obj("Fondo", null, 0, 0, 20, typeof(SpriteRenderer));
		Build.With<RandomSprite>(background, r =>
		{
			r.malariaSprites = new[] { "fondo_malaria_0", "fondo_malaria_1", "fondo_malaria_2" };
			r.tuberSprites = new[] { "fondo_tuber_0", "fondo_tuber_1" };
		});

		player.virusCorrecto = iconRight;
		player.virusError = iconWrong;
		player.virusIncognita = iconUnknown;
		player.circuloRadio = circle;
		player.plano = plane;
		player.planeWithSample = plane.transform;
		player.parent4PinchZoom = pinchParent.transform;
		player.plano0_0 = corner0.transform;
		player.plano1_1 = corner1.transform;
		player.acierto = Build.Clip("acierto");
		player.fallo = Build.Clip("fallo");
		player.PieMenu = pie;
		player.botonGrupo1 = range1.gameObject;
		player.botonGrupo2_4 = range2.gameObject;
		player.botonGrupo5_10 = range5.gameObject;
		player.botonGrupo10_ = range10.gameObject;
		player.botonHidePieMenu = hide.gameObject;
		player.boton_guarrato = dirt.gameObject;
		player.boton_insuficiente = notEnough.gameObject;

		gui.plano = plane;
		gui.loading_screen = loading;
		// The tutorial sample is read from Resources and cast to Texture2D; the tutorial's mask
		// path is given to WWWCalls below.
		gui.sample4tutorial = (Texture2D)Resources.Load("Tutorial/muestraTutorial", typeof(Texture2D));
		gui.boton_OK = ok;
		gui.assets4PrimeraVez = new[] { hint };
		gui.puntosPrefab = points;
		gui.textoTiempo = Build.Text("TextoTiempo", null, 120, 1020);
		gui.textoPuntos = Build.Text("TextoPuntos", null, 1800, 1020);
		gui.textoFrase = Build.Text("TextoFrase", null, 960, 60);

		WWWCalls calls = cam.GetComponent<WWWCalls>();
		// WWWCalls receives the ParseDiplomatic asset built above.
		calls.ParseDimplomatic = diplomatic;
		calls.fileNameMask4Tutorial = "Tutorial/mascaraTutorial";
	}

	/// <summary>A parasite icon prefab: a sprite tilted at random when it appears.</summary>
	static GameObject Icon(string name)
	{
		GameObject g = Build.Obj(name, null, 0, 0, 0, typeof(SpriteRenderer), typeof(parasite_icon_random_rotation));
		g.GetComponent<SpriteRenderer>().sprite = Build.Sprite(name);
		return Engine.Asset(g);
	}
}
