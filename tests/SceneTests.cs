/*
 * Checks the gallery, thank-you, sample tour and small animated scenes through the dumps Play.Run
 * prints. Number reads one captured number in invariant culture, and Angle turns a printed z
 * rotation into a signed tilt so InRange can compare it.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SceneTests
{
	/// <summary>
	/// Group 1 of the first match is parsed; for "pos (-2.9, 1.1, 15)" with "pos \(([-\d.]+)" it
	/// gives -2.9, and no match leaves an empty group, which float.Parse rejects.
	/// </summary>
	static float Number(string text, string pattern) => float.Parse(Regex.Match(text, pattern).Groups[1].Value, CultureInfo.InvariantCulture);
	static float Angle(string shown, string name)
	{
		// No rot part means an unrotated image, read as 0. The pattern takes no minus sign, so a
		// printed 355 becomes 355 - 360 = -5.
		float a = Regex.IsMatch(shown, name + " pos .* rot ") ? Number(shown, name + " pos .* rot \\(0, 0, ([\\d.]+)") : 0;
		return a > 180 ? a - 360 : a;
	}

	/// <summary>
	/// Images sit 480 px apart from the centre at 960 and shrink with distance: 1 at the centre,
	/// 0.75 at 1440, 0.5 at 1920. Only the current letter's images and caption language appear.
	/// </summary>
	[Fact]
	public void GalleryShowsTheLettersImagesByDistanceAndGoesBack()
	{
		// botonVolver loads MenuPrincipal within 0.1 s.
		string m = Play.Run("M", "wait 2", "tap Gallery", "wait 0.2", "show", "press botonVolver", "wait 0.1");
		string t = Play.Run("T Spanish", "wait 2", "tap Gallery", "wait 0.2", "show");
		Assert.Contains("scene loaded: gallery", m);
		Assert.Contains("galeriaM_1 pos (960, 540, 0) sprite", m.Of("show")); // at the centre: full size, straight
		Assert.Matches("galeriaM_2 pos \\(1440, 540, 0\\)( rot .*)? scale \\(0.75, 0.75, 1\\)", m.Of("show"));
		Assert.Matches("galeriaM_3 pos \\(1920, 540, 0\\)( rot .*)? scale \\(0.5, 0.5, 1\\)", m.Of("show"));
		// The random tilt, -10 to 9 degrees, counts half at a quarter screen away and fully from half a screen.
		Assert.InRange(Angle(m.Of("show"), "galeriaM_2"), -5, 4.5f);
		Assert.InRange(Angle(m.Of("show"), "galeriaM_3"), -10, 9);
		Assert.DoesNotContain("galeriaT", m.Of("show"));
		Assert.Contains("etiqueta pos (960, 120, 0) text \"Sometimes it cannot be told\"", m.Of("show"));
		Assert.Contains("scene loaded: MenuPrincipal", m.Of("wait 0.1"));
		Assert.Matches("galeriaT_2 pos \\(1440, 540, 0\\)( rot .*)? scale \\(0.75, 0.75, 1\\)", t.Of("show"));
		Assert.DoesNotContain("galeriaM", t.Of("show"));
		Assert.Contains("text \"A veces no se puede saber\"", t.Of("show"));
	}

	/// <summary>
	/// botonMenu keeps the progress prefs (both id lists and level 3), while botonRestart clears
	/// both lists and sets level and allDone to 0.
	/// </summary>
	[Fact]
	public void ThankYouSceneRestartWipesProgressAndMenuKeepsIt()
	{
		string o = Play.Run("M", new[] { "wait 2", "load malariaspot1" }.Concat(TutorialTests.ThreeRounds).Concat(new[] { "load itsAllDoneThankYou",
			"wait 0.1", "show", "press botonMenu", "wait 0.2", "prefs", "load itsAllDoneThankYou", "wait 0.1", "press botonRestart", "wait 0.2", "prefs" }).ToArray());
		Assert.Contains("text_msg pos (960, 800, 0) text \"You have seen every sample. Thank you for your help!\"", o.Of("show"));
		Assert.Contains("text_restart pos (660, 300, 0) text \"Start again\"", o.Of("show"));
		Assert.Contains("text_menu pos (1260, 300, 0) text \"Menu\"", o.Of("show"));
		Assert.Contains("scene loaded: MenuPrincipal", o.Of("wait 0.2", 0));
		// Each id list ends in a comma; the "\n" after "201," makes sure no other id follows.
		Assert.Contains("pref ids_muestras_desconocidas_hasta_ahora = 201,\n", o.Of("prefs", 0));
		Assert.Contains("pref ids_muestras_entrenamiento_hasta_ahora = 101,\n", o.Of("prefs", 0));
		Assert.Contains("pref level = 3", o.Of("prefs", 0));
		Assert.Contains("scene loaded: MenuPrincipal", o.Of("wait 0.2", 1));
		Assert.Contains("pref allDone = 0", o.Of("prefs", 1));
		Assert.Contains("pref ids_muestras_desconocidas_hasta_ahora = \n", o.Of("prefs", 1));
		Assert.Contains("pref ids_muestras_entrenamiento_hasta_ahora = \n", o.Of("prefs", 1));
		Assert.Contains("pref level = 0", o.Of("prefs", 1));
	}

	/// <summary>
	/// The camera pans one row from x -2.17 to 2.5 in about 1.5 s. Each botonOpcion press moves to
	/// the next row, y 2, then 0, then -2, and then back to the first row's start. Holding the
	/// pointer down sets time to half speed and hides the buttons, and the release sets it back to
	/// 1.
	/// </summary>
	[Fact]
	public void SampleTourPansEachRowAndHoldingSlowsTime()
	{
		string o = Play.Run("M", "wait 2", "load sampleTour", "wait 0.1", "show", "wait 1.5", "show \"Main Camera\"",
			"press botonOpcion", "wait 0.5", "down 500 500", "wait 0.5", "up", "show botones", "wait 0.6", "show",
			"press botonOpcion", "wait 1.6", "show \"Main Camera\"", "press botonOpcion", "wait 0.1", "show \"Main Camera\"",
			"down 500 500", "wait 2", "up", "wait 0.1");
		Assert.Contains("Main Camera [MainCamera] pos (-2.17, 2, -10)", o.Of("show", 0));
		Assert.DoesNotContain("botones", o.Of("show", 0));
		Assert.Contains("pos (2.5, 2, -10)", o.Of("show \"Main Camera\"", 0));
		Assert.Contains("log: 0.5 (x30)", o.Of("wait 0.5", 1)); // half speed: 0.5 s of game time takes 30 frames
		Assert.Contains("botones (inactive)", o.Of("show botones"));
		Assert.Contains("log: 1 (x18)", o.Of("wait 0.6"));
		Assert.Contains("Main Camera [MainCamera] pos (2.5, 0, -10)", o.Of("show", 1));
		Assert.Contains("botonOpcion pos (960, 100, 0) button", o.Of("show", 1));
		Assert.Contains("pos (2.5, -2, -10)", o.Of("show \"Main Camera\"", 1));
		Assert.Contains("pos (-2.17, 2, -10)", o.Of("show \"Main Camera\"", 2));
		// Held past the pan's end: the release still restores normal time.
		Assert.Contains("log: 1 (x3)", o.Of("wait 0.1", 2));
	}

	/// <summary>
	/// Checks short animations: a bacillus placed at random and then drifting, the tap icon pulsing
	/// between its two sprites, the intro text fading and a thank-you sprite rising from y -4 to
	/// -0.67 in 0.5 s.
	/// </summary>
	[Fact]
	public void SmallBehavioursMoveFadeAndPulse()
	{
		string o = Play.Run("T", "wait 2", "load aprendizajeTuber", "show escenarioMovil", "wait 0.1", "show escenarioMovil", "wait 1",
			"show escenarioMovil", "wait 1.45", "show iconoTap2Conitnue", "wait 0.2", "show iconoTap2Conitnue", "wait 0.4", "show iconoTap2Conitnue",
			"call textIntro TextoAnimations.aparece", "call textIntro TextoAnimations.desaparece", "wait 0.25", "show textIntro",
			"wait 0.3", "show textIntro", "load itsAllDoneThankYou", "show gracias1", "wait 0.5", "show gracias1");
		Assert.Contains("bacilo1 pos (-3, 1, 15) sprite none", o.Of("show escenarioMovil", 0));
		// A random sprite and an offset of up to 0.2 on x and y; then nudged.
		string placed = Regex.Match(o.Of("show escenarioMovil", 1), "bacilo1 pos .*").Value;
		Assert.InRange(Number(placed, "pos \\(([-\\d.]+)"), -3.2f, -2.8f);
		Assert.InRange(Number(placed, "pos \\([-\\d.]+, ([-\\d.]+)"), 0.8f, 1.2f);
		Assert.Matches("sprite bacilo_[123] ", placed);
		Assert.DoesNotContain("pos (-3, 1, 15)", placed);
		// The first placement no longer appears in the next dump, so the bacillus kept moving.
		Assert.DoesNotContain(placed, o.Of("show escenarioMovil", 2));
		Assert.Contains("scale (0.99, 0.99, 0.99) sprite dedo alpha", o.Of("show iconoTap2Conitnue", 0));
		Assert.Contains("scale (0.8, 0.8, 0.8) sprite dedo_pulsado alpha", o.Of("show iconoTap2Conitnue", 1));
		Assert.Contains("iconoTap2Conitnue pos (1750, 130, 0) sprite dedo alpha", o.Of("show iconoTap2Conitnue", 2));
		// The printed alpha is Graphic.canvasAlpha, a Lerp from the alpha at the CrossFadeAlpha
		// call toward its target, in game time.
		Assert.Contains("alpha 0.47", o.Of("show textIntro", 0));
		Assert.Contains("alpha 0.01", o.Of("show textIntro", 1));
		Assert.Contains("gracias1 pos (-4, -4, 0)", o.Of("show gracias1", 0));
		Assert.Contains("gracias1 pos (-4, -0.67, 0)", o.Of("show gracias1", 1));
	}
}
