// Builds the two tutorial scenes, aprendizajeMalaria and aprendizajeTuber: one layout, each with its own tutorial component.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void TutorialMalaria() => Tutorial(typeof(AprendizajeMalaria));
	public static void TutorialTuber() => Tutorial(typeof(AprendizajeTuber));

	/// <summary>The tutorial on the Main Camera; both components have the same fields, so one layout fills either.
	/// The counting half (fase3, the groups baciloA..D, the dirt that becomes unrecognisable) is the tuberculosis
	/// tutorial's; the gallery icon and window are the malaria tutorial's.</summary>
	static void Tutorial(Type type)
	{
		bool tuber = type == typeof(AprendizajeTuber);
		dynamic t = Build.Camera(typeof(LocalizationLanguage)).AddComponent(type);

		// The sample that the tutorial moves under the camera; the guessed examples sit where step 3 brings the
		// camera's view, the counting groups where step 9 does.
		GameObject sample = Build.Obj("escenarioMovil", null, 0, 0, 15);
		t.escenarioMovil = sample;
		t.bacilo1 = Bacilo("bacilo1", sample, -3, 1);
		t.bacilo2 = Bacilo("bacilo2", sample, -1, -1);
		t.bacilo3 = Bacilo("bacilo3", sample, 2, 0.5f);
		t.baciloAdivina1 = Hidden(Build.Obj("baciloAdivina1", sample, 1.46f, -2.2f, 15));
		t.baciloAdivina2 = Hidden(Build.Obj("baciloAdivina2", sample, 1.46f, -2.2f, 15));
		t.guarratoAdivina1 = Hidden(Build.Obj("guarratoAdivina1", sample, 1.46f, -2.2f, 15));
		t.guarratoAdivina2 = Hidden(Build.Obj("guarratoAdivina2", sample, 1.46f, -2.2f, 15));
		if (tuber)
		{
			t.guarrato1 = Build.Obj("guarrato1", sample, 1, -2, 15);
			t.guarrato2 = Build.Obj("guarrato2", sample, 3, 2, 15);
			t.no_reco1 = Hidden(Build.Obj("no_reco1", sample, 1, -2, 15));
			t.no_reco2 = Hidden(Build.Obj("no_reco2", sample, 3, 2, 15));
			t.baciloA = Group("baciloA", sample, 1);
			t.baciloB = Group("baciloB", sample, 2);
			t.baciloC = Group("baciloC", sample, 5);
			t.baciloD = Group("baciloD", sample, 10);
		}

		// Step 0: the welcome panel; the whole-screen button taps to the next step.
		Image fase1 = Hide(Build.Image("fase1", null, 960, 540, Build.Sprite("fase1")));
		t.fase1 = fase1;
		Text intro = Build.Text("textIntro", fase1.gameObject, 960, 700);
		intro.gameObject.AddComponent<TextoAnimations>();
		t.textIntro = intro;
		t.textIntro2 = Build.Text("textIntro2", fase1.gameObject, 960, 400);
		t.tap2continue = Build.Button("tap2continue", null, 960, 540, () => t.continueNextState());

		// Steps 1 to 8: the texts over the sample fade in and out, the answer buttons slide in.
		GameObject fase2 = Hidden(Build.Ui("fase2", null, 960, 540));
		t.fase2 = fase2.AddComponent<Canvas>();
		t.text2_1 = Faded(Build.Text("text2_1", fase2, 960, 950));
		t.text2_2 = Faded(Build.Text("text2_2", fase2, 960, 950));
		t.text2_3 = Faded(Build.Text("text2_3", fase2, 960, 950));
		t.text2_4 = Faded(Build.Text("text2_4", fase2, 960, 950));
		t.textMuyBienPuedesJugar = Faded(Build.Text("textMuyBienPuedesJugar", fase2, 960, 950));
		t.textAcierto = Hide(Build.Text("textAcierto", fase2, 960, 700, "Correct!"));
		t.textError = Hide(Build.Text("textError", fase2, 960, 700, "Wrong"));
		t.textAcierto_fase4 = Hide(Build.Text("textAcierto_fase4", fase2, 960, 700, "Correct!"));
		t.imgBien = Faded(Build.Image("imgBien", fase2, 960, 540, Build.Sprite("bien")));
		t.imgMal = Faded(Build.Image("imgMal", fase2, 960, 540, Build.Sprite("mal")));
		Button parasite = Hide(Build.Button("botonBacilo", fase2, 560, 150, () => t.haElegidoBacilo()));
		Button other = Hide(Build.Button("botonGuarrato", fase2, 1360, 150, () => t.haElegidoGuarrato()));
		t.botonBacilo = parasite;
		t.botonGuarrato = other;
		t.textBacilo = Build.Text("textBacilo", parasite.gameObject, 560, 150);
		t.textGuarrato = Build.Text("textGuarrato", other.gameObject, 1360, 150);

		// The counting half: its introduction, then the count buttons.
		Image fase3 = Hide(Build.Image("fase3", null, 960, 540, Build.Sprite("fase3")));
		t.fase3 = fase3;
		t.textAprendeACalcular1 = Build.Text("textAprendeACalcular1", fase3.gameObject, 960, 700);
		t.textAprendeACalcular2 = Build.Text("textAprendeACalcular2", fase3.gameObject, 960, 400);
		Image pieMenu = Hide(Build.Image("pieMenu", null, 960, 150, Build.Sprite("pieMenu")));
		t.pieMenu = pieMenu;
		t.b1 = Build.Button("b1", pieMenu.gameObject, 660, 150, () => t.haElegido1());
		t.b2 = Build.Button("b2", pieMenu.gameObject, 860, 150, () => t.haElegido2());
		t.b5 = Build.Button("b5", pieMenu.gameObject, 1060, 150, () => t.haElegido5());
		t.b10 = Build.Button("b10", pieMenu.gameObject, 1260, 150, () => t.haElegido10());

		if (!tuber)
		{
			GameObject icons = Hidden(Build.Ui("icons4Menu2Gallery", null, 1750, 950));
			t.icons4Menu2Gallery = icons;
			Build.Button("iconoGaleria", icons, 1750, 950, () => t.buttonShowGallery());
			t.gallery = Hidden(Build.Image("gallery", null, 960, 540, Build.Sprite("galeria")).gameObject);
		}

		Image hint = Hide(Build.Image("iconoTap2Conitnue", null, 1750, 130));
		t.iconoTap2Conitnue = hint;
		Build.With<tap2continueMovement>(hint.gameObject, m =>
		{
			m.spriteFingerPressed = Build.Sprite("dedo_pulsado");
			m.spriteFingerNotPressed = Build.Sprite("dedo");
			m.spriteMousePressed = Build.Sprite("raton_pulsado");
			m.spriteMouseNotPressed = Build.Sprite("raton");
		});
	}

	static readonly Sprite[] BaciloSprites = { Build.Sprite("bacilo_1"), Build.Sprite("bacilo_2"), Build.Sprite("bacilo_3") };

	/// <summary>A bacillus of the sample: a random sprite and offset at start, nudged now and then.</summary>
	static GameObject Bacilo(string name, GameObject parent, float x, float y)
	{
		GameObject g = Build.Obj(name, parent, x, y, 15, typeof(SpriteRenderer), typeof(Rigidbody), typeof(BaciloController), typeof(RandomMove4bacilos));
		g.GetComponent<Rigidbody>().drag = 2;
		g.GetComponent<BaciloController>().res = new BaciloController.Resources { sprites = BaciloSprites };
		g.GetComponent<BaciloController>().offset = 0.2f;
		g.GetComponent<RandomMove4bacilos>().force = 0.3f;
		return g;
	}

	/// <summary>A hidden group of n bacilli for the counting half, in the circle that step 9 centres.</summary>
	static GameObject Group(string name, GameObject parent, int n)
	{
		GameObject g = Build.Obj(name, parent, -1.07f, -2.24f, 15);
		for (int i = 0; i < n; i++) Bacilo(name + "_" + (i + 1), g, -1.87f + i % 5 * 0.4f, -2.44f + i / 5 * 0.4f);
		return Hidden(g);
	}

	static GameObject Hidden(GameObject g) { g.SetActive(false); return g; }
	static T Hide<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }
	static T Faded<T>(T g) where T : Graphic { g.color = new Color(1, 1, 1, 0); return g; }
}
