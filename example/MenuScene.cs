// Builds the MenuPrincipal scene: the turning platform with its three screens of cells, the toggles, the arrows and the EDU window.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Menu()
	{
		GameObject cam = Build.Camera(typeof(MenuController), typeof(LocalizationLanguage), typeof(InternetChecker), typeof(AudioSource));
		// InternetChecker is pointed at a file: URL that Build.Url builds under Engine.DataPath.
		cam.GetComponent<InternetChecker>().url = Build.Url("ServerData/ping.txt");
		MenuController mc = cam.GetComponent<MenuController>();
		mc.colorMalariaCelulas = new Color(0.8f, 0.2f, 0.3f);
		mc.colorTuberCelulas = new Color(0.2f, 0.4f, 0.8f);
		mc.revolver1 = Build.Clip("revolver1");
		mc.revolver2 = Build.Clip("revolver2");
		mc.delayBetweenRevolvers = 0.3f;
		mc.noInternetMsg = new GUIStyle();
		mc.eduON = Build.Mat("edu_on");
		mc.eduOFF = Build.Mat("edu_off");

		// The cells: tagged for the tap they answer, on layer 8 so the menu shows and hides them by screen, each with its nucleus.
		Material cellMat = Build.Mat("cell");
		Material nucleusMat = Build.Mat("nucleus");
		List<GameObject> nuclei = new List<GameObject>();
		// Cell makes a size-by-size box on layer 8 with the given tag, the shared cell material, a
		// Rigidbody with drag 3 and the drift and spin scripts. It also adds a nucleus child at z
		// -0.2 and records that nucleus in nuclei.
		GameObject Cell(string name, GameObject screen, float x, float y, string tag, float size = 2f)
		{
			GameObject c = Build.Box(name, screen, x, y, 0, size, size, tag, 8);
			c.GetComponent<Renderer>().sharedMaterial = cellMat;
			Build.With<Rigidbody>(c, r => r.drag = 3);
			Build.With<RandomMove>(c, m => m.force = 0.2f);
			Build.With<RandomRotatiosnCell>(c, r => { r.speedY = 20; r.speedZ = 10; });
			nuclei.Add(Build.With<MeshRenderer>(Build.Obj(name + " nucleus", c, x, y, -0.2f), r => r.sharedMaterial = nucleusMat).gameObject);
			return c;
		}
		// Plane puts an icon at the cell's current x and y, at z -0.5. That is nearer the camera
		// at z -10 than the nucleus at -0.2, and the cell must already be placed when Plane is
		// called.
		GameObject Plane(string name, GameObject cell, Material mat) =>
			Build.With<MeshRenderer>(Build.Obj(name, cell, cell.transform.position.x, cell.transform.position.y, -0.5f), r => r.sharedMaterial = mat).gameObject;

		GameObject platform = mc.plataforma = Build.Obj("Platform", null, 0, 0, 1);
		platform.transform.eulerAngles = new Vector3(0, 90, 0); // the angle of screen 1, where the menu starts
		// All three screens are children of the platform and sit at its origin, so turning the
		// platform turns them together.
		GameObject settings = mc.escenarioSettings = Build.Obj("Settings", platform, 0, 0, 0);
		GameObject main = mc.escenarioMainMenu = Build.Obj("Main menu", platform, 0, 0, 0);
		GameObject about = mc.escenarioAbout = Build.Obj("About", platform, 0, 0, 0);

		// Screen 1, the main menu.
		GameObject play = mc.play = Cell("Play", main, 0, -0.5f, "celulaPlay", 2.6f);
		mc.play_text = Build.Text("Play text", play, 0, -0.5f);
		mc.gallery_cell = Build.Text("Gallery text", Cell("Gallery", main, -5, 2, "celulaGaleria"), -5, 2);
		Cell("How to play", main, 5, 2, "celulaHow2play");
		Cell("Scores", main, 5, -3, "celulaScore");
		// The swipe hint's material starts fully transparent, with alpha 0.
		mc.iconSwipe = Build.With<MeshRenderer>(Build.Obj("Swipe hint", main, 0, -4, -1), r => r.sharedMaterial = Build.Mat("swipe", new Color(1, 1, 1, 0))).gameObject;

		// Screen 2, about: the links and the team.
		Cell("Facebook", about, -5.5f, 2.5f, "celulaFacebook");
		Cell("Twitter", about, -2, 2.5f, "celulaTwitter");
		Cell("Web", about, 2, 2.5f, "webMalariaSpot");
		mc.celulaSobreMalaria = Cell("Malaria info", about, 5.5f, 2.5f, "celulaInfoSobreMalaria");
		// The GDPR link is built directly rather than with Cell: a wide 5 by 0.8 box on layer 8
		// with a TextMesh. It drifts like the cells, but it has no nucleus, no spin script and no
		// entry in nuclei.
		GameObject gdpr = mc.gdpr = Build.Box("GDPR", about, 0, -3.5f, 0, 5, 0.8f, "webGDPR", 8);
		gdpr.AddComponent<TextMesh>();
		gdpr.AddComponent<Rigidbody>().drag = 3;
		gdpr.AddComponent<RandomMove>().force = 0.2f;
		mc.quienesSomos = Build.Text("Team text", about, 960, 400);

		// Screen 0, settings: sound, notifications, music with its + and - cells, EDU.
		GameObject sound = mc.soundOnOff = Cell("Sound", settings, -5.5f, 2.5f, "celulaSonidoOnOff");
		// Each toggle's icon is created showing its on material.
		Build.With<soundOnOff_behaviour>(sound, s => { s.matOn = Build.Mat("sound_on"); s.matOff = Build.Mat("sound_off"); s.plano = Plane("Sound icon", sound, s.matOn); });
		GameObject notifications = mc.notificationsOnOff = Cell("Notifications", settings, -2, 2.5f, "celulaNotificationOnOff");
		Build.With<notificacionOnOff_behaviour>(notifications, n => { n.matOn = Build.Mat("notifications_on"); n.matOff = Build.Mat("notifications_off"); n.plano = Plane("Notifications icon", notifications, n.matOn); });
		GameObject music = mc.musicaOnOff = Cell("Music", settings, 0, -2, "celulaMusicOnOff");
		// The plus and minus cells are smaller, 1.2 across.
		GameObject plus = Cell("Music +", settings, 3.5f, -4, "celula+", 1.2f);
		GameObject minus = Cell("Music -", settings, -3.5f, -4, "celula-", 1.2f);
		Build.With<musicaOnOff_behaviour>(music, m =>
		{
			// Music starts off: its icon shows music_off and the plus and minus icons start
			// hidden. The three place markers at x 2.2, -2.2 and 0 on y -2 are separate objects
			// from the plus and minus cells at x 3.5 and -3.5 on y -4.
			m.on = false;
			m.celulaMas = plus;
			m.celulaMenos = minus;
			m.plano_mas = Plane("Plus icon", plus, Build.Mat("plus"));
			m.plano_menos = Plane("Minus icon", minus, Build.Mat("minus"));
			m.plano_mas.SetActive(false);
			m.plano_menos.SetActive(false);
			m.musicOn = Build.Mat("music_on");
			m.musicOff = Build.Mat("music_off");
			m.plano_musica = Plane("Music icon", music, m.musicOff);
			m.mas_position = Build.Obj("Plus place", settings, 2.2f, -2, 0);
			m.menos_position = Build.Obj("Minus place", settings, -2.2f, -2, 0);
			m.music_position = Build.Obj("Music place", settings, 0, -2, 0);
			m.song1 = Build.Clip("song1");
			m.song2 = Build.Clip("song2");
			m.song3 = Build.Clip("song3");
		});
		// The EDU icon starts with the eduOFF material given to the controller above.
		mc.iconEDU = Plane("EDU icon", Cell("EDU", settings, 5.5f, 2.5f, "celulaEDU"), mc.eduOFF);
		// This array is filled after every Cell call in the method; a cell made after this line
		// would leave its nucleus out.
		mc.nucleosCelulas = nuclei.ToArray();

		// The screen's UI: labels, the loading text, the arrows and the EDU notice window.
		mc.labelMalariaSpot = Build.Image("Label M", null, 960, 1000, Build.Sprite("label_m")).gameObject;
		mc.labelTubeSpot = Build.Image("Label T", null, 960, 1000, Build.Sprite("label_t")).gameObject;
		mc.labelMalariaSpot.SetActive(false);
		mc.labelTubeSpot.SetActive(false);
		mc.cargando = Build.Text("Loading", null, 960, 540);
		mc.cargando.gameObject.SetActive(false);
		mc.boton_flecha_izq = Build.Button("Left arrow", null, 80, 540, mc.moveDer);
		mc.boton_flecha_der = Build.Button("Right arrow", null, 1840, 540, mc.moveIzq);
		// The EDU window holds three texts at one spot, and only the info text starts visible.
		GameObject window = mc.ventanaAvisoEDU = Build.Image("EDU window", null, 960, 540, Build.Sprite("window")).gameObject;
		mc.textInfoEDU = Build.Text("EDU info", window, 960, 620);
		mc.textoDownloadingEDU = Build.Text("EDU downloading", window, 960, 620).gameObject;
		mc.textDoneEDU = Build.Text("EDU done", window, 960, 620);
		mc.textoDownloadingEDU.SetActive(false);
		mc.textDoneEDU.gameObject.SetActive(false);

		// The EDU samples' loader, pointed at the stand-in bundles (XXX becomes the letter).
		CachingLoad loader = Build.With<CachingLoad>(mc.cacheManagerEDU = Build.Obj("EDU_AssetBundle", null, 0, 0, 0), c =>
		{
			c.BundleURL_ANDROID = Build.Url("ServerData/bundles/XXX");
			c.version = 1;
			c.numMuestrasEDU = 6;
			c.porcentajeLoading = Build.Text("EDU progress", window, 960, 460);
			c.porcentajeLoading.gameObject.SetActive(false);
		});
		// The accept button's handler is loader.DownloadEDU, so the loader must be built first.
		// The window is hidden only after all its children are in place.
		Build.Button("EDU accept", window, 960, 340, loader.DownloadEDU);
		window.SetActive(false);

		// Both parse objects start inactive and are handed to ParseBifurcador.
		GameObject parseM = Build.Obj("Parse M", null, 0, 0, 0);
		GameObject parseT = Build.Obj("Parse T", null, 0, 0, 0);
		parseM.SetActive(false);
		parseT.SetActive(false);
		Build.With<ParseBifurcador>(Build.Obj("ParseBifurcador", null, 0, 0, 0), p => { p.parseMalaria = parseM; p.parseTuberSpot = parseT; });
		Build.Obj("Firebase", null, 0, 0, 0, typeof(FirebaseDiplomatic));
	}
}
