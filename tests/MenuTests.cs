/*
 * Drives the main menu with typed commands through Play.Run and checks the printed dumps. It
 * covers what shows for the M and T start words, how swipes and arrows turn the platform between
 * the settings, main and about screens, the links, the toggles, the EDU download window, and when
 * Play can start a game offline. Seg and First cut the output at a "> " command prompt, so an
 * assertion sees only one command's lines. After, from Play, keeps everything from the last match
 * to the end.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
	/// <summary>What the last command starting with cmd printed, up to the next command.</summary>
	static string Seg(string o, string cmd) => o.After(cmd).Split("\n> ")[0];
	/// <summary>What the first command starting with cmd printed, up to the next command.</summary>
	static string First(string o, string cmd) => o.Substring(o.IndexOf("> " + cmd)).Split("\n> ")[0];

	/// <summary>The malaria tutorial's tap-to-continue handler nine times: its first part is seen (Play shows) and the first game loads.</summary>
	static readonly string[] Tutorial = new[] { "wait 1.5", "tap \"How to play\"", "wait 0.5" }
		.Concat(Enumerable.Repeat("call \"Main Camera\" AprendizajeMalaria.continueNextState", 9)).Append("wait 0.5").ToArray();

	/// <summary>
	/// Both runs swipe right once, which writes the "User has swiped" pref, then reload splash.
	/// Only the run started with reset loses the pref, so its menu shows the swipe hint with an
	/// alpha, while the kept run leaves the hint inactive.
	/// </summary>
	[Fact]
	public void SplashResetWipesThePreferencesBeforeTheMenu()
	{
		// The 1.2 s wait lets splash reach the menu before prefs and the hint are printed.
		string[] cmds = { "wait 1.5", "swipe right", "load splash", "wait 1.2", "prefs", "show \"Swipe hint\"" };
		string kept = Play.Run("M", cmds), wiped = Play.Run("M reset", cmds);
		Assert.Contains("pref User has swiped = 1", kept.After("prefs"));
		Assert.Contains("Swipe hint (inactive)", kept.After("show"));
		Assert.DoesNotContain("User has swiped", wiped.After("prefs"));
		Assert.Matches("Swipe hint pos .* alpha", wiped.After("show"));
	}

	/// <summary>
	/// An English M run and a Spanish T run: each menu must show only its own letter's Label and
	/// Parse objects, its own nucleus tint (0.8,0.2,0.3 for M, 0.2,0.4,0.8 for T) and its own
	/// texts.
	/// </summary>
	[Fact]
	public void MenuIsSetUpForTheLetter()
	{
		string m = Play.Run("M", "wait 1.5", "show", "wait 3", "show \"Swipe hint\"", "swipe right", "wait 1", "swipe left", "wait 1", "show Play");
		// First keeps the full dump of the opening show at 1.5 s; the later shows name one object
		// and are read with After.
		string first = First(m, "show");
		Assert.Contains("analytics view: M-Main Menu", m);
		Assert.Contains("Firebase: dependencies Available", m);
		Assert.Contains("Label M ", first);
		Assert.DoesNotContain("Label T", first);
		Assert.Contains("Parse M ", first);
		Assert.DoesNotContain("Parse T", first);
		Assert.Contains("Gallery nucleus pos (-5, 2, -0.2) material nucleus (Instance) color 0.8,0.2,0.3", first);
		Assert.Contains("text \"Gallery\"", first);
		Assert.DoesNotContain("celulaPlay", first);
		// The hint is still fading at 1.5 s, so the pattern wants an alpha from 0.1 up to below 1;
		// three seconds later the line must end in alpha 0.
		Assert.Matches("Swipe hint .* alpha 0\\.[1-9]", first);
		Assert.Matches("Swipe hint .* alpha 0\n", m.After("show \"Swipe"));
		Assert.Contains("Play (inactive)", m.After("show Play"));

		string t = Play.Run("T Spanish", "wait 1.5", "show", "swipe right", "wait 1", "show About");
		first = First(t, "show");
		Assert.Contains("analytics view: T-Main Menu", t);
		Assert.Contains("Label T ", first);
		Assert.DoesNotContain("Label M", first);
		Assert.Contains("Parse T ", first);
		Assert.Contains("material nucleus (Instance) color 0.2,0.4,0.8", first);
		Assert.Contains("text \"Galería\"", first);
		Assert.Contains("GDPR [webGDPR]", t.After("show About"));
		Assert.Contains("text \"Política de privacidad (RGPD)\"", t.After("show About"));
		Assert.DoesNotContain("Malaria info", t.After("show About"));
	}

	/// <summary>
	/// A right swipe leads to the about screen at 180 degrees on y; the right arrow and a left
	/// swipe then reach settings, whose Platform line ends after pos with no rot. The gallery cell
	/// is absent from both screens.
	/// </summary>
	[Fact]
	public void SwipesAndArrowsTurnThePlatformBetweenScreens()
	{
		string o = Play.Run("M", "wait 1.5", "swipe right", "wait 1", "show", "press \"Right arrow\"", "wait 1.1", "swipe left", "wait 1.1",
			"show Platform", "tap Music", "wait 0.5", "press \"Left arrow\"", "wait 1.1", "press \"Right arrow\"");
		// Seg looks only at the swipe's own lines, while After keeps the rest of the run, where a
		// later turn plays revolver2.
		Assert.Contains("sound: revolver1 (volume 1)", Seg(o, "swipe right"));
		Assert.Contains("sound: revolver2 (volume 1)", o.After("swipe right"));
		string about = First(o, "show");
		Assert.Contains("Platform pos (0, 0, 1) rot (0, 180, 0)", about);
		Assert.Contains("Facebook [celulaFacebook]", about);
		Assert.DoesNotContain("Facebook [celulaFacebook] pos (-5.5, 2.5, 0) ", about);
		Assert.DoesNotContain("celulaGaleria", about);
		string settings = Seg(o, "show Platform");
		Assert.Contains("Platform pos (0, 0, 1)\n", settings);
		Assert.Contains("Sound [celulaSonidoOnOff]", settings);
		Assert.DoesNotContain("celulaGaleria", settings);
		Assert.DoesNotContain("celulaFacebook", settings);
		// Music on: going down stops it; going up does not.
		Assert.DoesNotContain("sound: stop", Seg(o, "press \"Left"));
		Assert.Contains("sound: stop", Seg(o, "press \"Right"));
	}

	/// <summary>
	/// Each end is pushed once more, by swipe and by arrow. The extra swipe plays no sound, one
	/// arrow is inactive at each end, and the other arrow brings the platform back to the main
	/// screen.
	/// </summary>
	[Fact]
	public void ScreenIndexIsClampedAtBothEnds()
	{
		string o = Play.Run("M", "wait 1.5", "swipe right", "wait 1", "swipe right", "wait 1", "press \"Left arrow\"", "press \"Right arrow\"", "wait 1.1",
			"show Platform", "swipe left", "wait 1", "swipe left", "wait 1", "press \"Right arrow\"", "press \"Left arrow\"", "wait 1.1", "show Platform");
		// Seg takes the last right swipe, made at the about end already, so its lack of sound
		// shows the index held there.
		Assert.DoesNotContain("sound", Seg(o, "swipe right"));
		Assert.DoesNotContain("sound", Seg(o, "swipe left"));
		Assert.Contains("Left arrow can't be pressed (not active)", o);
		Assert.Contains("Right arrow can't be pressed (not active)", o);
		// There are two main-screen dumps, one reached from each end; each has the platform at 90
		// degrees on y and the gallery cell.
		Assert.Equal(2, Regex.Matches(o, "Platform pos \\(0, 0, 1\\) rot \\(0, 90, 0\\)").Count);
		Assert.Equal(2, Regex.Matches(o, "Gallery \\[celulaGaleria\\]").Count);
	}

	/// <summary>
	/// Each tap's own output holds the page it opens or the scene it loads. The scores page keeps
	/// an es path in an English run, while the privacy page follows the language, and T uses the
	/// same privacy host as M.
	/// </summary>
	[Fact]
	public void LinksOpenTheirPagesAndScenes()
	{
		string m = Play.Run("M", "wait 1.5", "tap Scores", "swipe right", "wait 1", "tap Facebook", "tap Twitter", "tap Web", "tap GDPR", "tap \"Malaria info\"",
			"swipe left", "wait 1", "tap Gallery", "wait 0.1", "load MenuPrincipal", "wait 0.5", "tap \"How to play\"", "prefs");
		Assert.Contains("OpenURL: http://cellgame-m.example/es/puntuaciones/", Seg(m, "tap Scores"));
		Assert.Contains("OpenURL: https://www.facebook.com/example.cellgame/", Seg(m, "tap Facebook"));
		Assert.Contains("OpenURL: https://twitter.com/example_cellgame", Seg(m, "tap Twitter"));
		Assert.EndsWith("OpenURL: http://cellgame-m.example/", Seg(m, "tap Web"));
		Assert.Contains("OpenURL: http://cellgame-m.example/en/gdpr_en/", Seg(m, "tap GDPR"));
		Assert.Contains("OpenURL: http://cellgame-m.example/en/edu/malaria-in-tanzania/", Seg(m, "tap \"Malaria"));
		Assert.Contains("scene loaded: gallery", Seg(m, "tap Gallery"));
		Assert.Contains("scene loaded: aprendizajeMalaria", Seg(m, "tap \"How"));
		Assert.Contains("pref startTutorialAt = 0", m.After("prefs"));

		string t = Play.Run("T Spanish", "wait 1.5", "tap Scores", "tap \"How to play\"", "load MenuPrincipal", "wait 0.5", "swipe right", "wait 1", "tap GDPR", "tap \"Malaria info\"");
		Assert.Contains("OpenURL: http://cellgame-t.example/es/puntuaciones/", Seg(t, "tap Scores"));
		Assert.Contains("scene loaded: aprendizajeTuber", Seg(t, "tap \"How"));
		Assert.Contains("OpenURL: http://cellgame-m.example/es/gdpr_es/", Seg(t, "tap GDPR"));
		// With no Malaria info object on T, this tap opens no URL.
		Assert.DoesNotContain("OpenURL", Seg(t, "tap \"Malaria"));
	}

	/// <summary>
	/// Tapping Sound, Notifications and Music once each turns sound and notifications off and music
	/// on, stored as volumen 0 and notifications 0. After Music + and a turn at volume 0, Sound
	/// goes back on, and a reloaded menu takes its icons and song from prefs.
	/// </summary>
	[Fact]
	public void TogglesSwitchAndTheSongIsRemembered()
	{
		string o = Play.Run("M", "wait 1.5", "swipe left", "wait 1", "tap Sound", "tap Notifications", "tap Music", "wait 2", "show Settings", "prefs",
			"tap \"Music +\"", "wait 0.5", "press \"Left arrow\"", "wait 1", "swipe left", "wait 1", "tap Sound", "prefs",
			"load MenuPrincipal", "wait 0.5", "swipe left", "wait 1", "show Settings", "tap Music");
		string on = First(o, "show Settings");
		Assert.Matches("Sound icon .* material sound_off", on);
		Assert.Matches("Notifications icon .* material notifications_off", on);
		Assert.Matches("Plus icon .* material plus", on);
		Assert.Matches("Minus icon .* material minus", on);
		Assert.Contains("pref volumen = 0", First(o, "prefs"));
		Assert.Contains("pref notifications = 0", First(o, "prefs"));
		Assert.Contains("sound: song1 (volume 1)", Seg(o, "tap \"Music +"));
		// With sound off, the turn's effect still plays, at volume 0.
		Assert.Contains("sound: revolver1 (volume 0)", Seg(o, "press \"Left"));
		// After("press") starts at the run's only press, the left arrow, and the split ends the
		// span at the next tap.
		Assert.Contains("sound: stop", o.After("press").Split("> tap")[0]);
		Assert.Contains("pref volumen = 1", o.After("prefs"));
		Assert.Contains("pref song = 1", o.After("prefs"));
		Assert.Matches("Music icon .* material music_on", Seg(o, "show Settings"));
		Assert.Matches("Notifications icon .* material notifications_off", Seg(o, "show Settings"));
		Assert.Contains("sound: song1 (volume 1)", o.After("tap Music"));
	}

	/// <summary>
	/// On T, Music - gives song3 and Music + then gives the song stored as song = 0, so stepping
	/// wraps both ways; that step's whole output is two stops.
	/// </summary>
	[Fact]
	public void SongStepsWrapAroundBothWays()
	{
		string o = Play.Run("T", "wait 1.5", "swipe left", "wait 1", "tap Music", "wait 2", "tap \"Music -\"", "wait 0.5", "tap \"Music +\"", "wait 0.5", "tap Music", "prefs");
		Assert.Contains("sound: song3 (volume 1)", Seg(o, "tap \"Music -"));
		Assert.Equal("> tap \"Music +\"\nsound: stop (x2)", Seg(o, "tap \"Music +").Trim());
		Assert.Contains("pref song = 0", o.After("prefs"));
	}

	/// <summary>
	/// Accepting the EDU window downloads the samples. At 0.5 s progress shows a two-digit percent
	/// from 10 to 99, by 1.1 s the done text shows, and the icon and pref turn on. Another tap
	/// switches EDU off at once, with no window.
	/// </summary>
	[Fact]
	public void EduDownloadsItsSamplesAndSwitchesOff()
	{
		string o = Play.Run("M", "wait 1.5", "swipe left", "wait 1", "tap EDU", "wait 0.3", "show \"EDU window\"", "press \"EDU accept\"", "show \"EDU downloading\"",
			"wait 0.5", "show \"EDU progress\"", "wait 0.6", "show \"EDU done\"", "wait 1", "show EDU", "prefs", "tap EDU", "show \"EDU icon\"", "prefs",
			"tap EDU", "wait 0.3", "internet off", "press \"EDU accept\"", "wait 0.1");
		Assert.Contains("EDU info pos (960, 620, 0) text \"EDU mode downloads", Seg(o, "show \"EDU window"));
		Assert.Contains("EDU downloading pos (960, 620, 0) text \"Downloading samples...\"", Seg(o, "show \"EDU downloading"));
		Assert.Matches("EDU progress pos .* text \"[1-9][0-9]%\"", Seg(o, "show \"EDU progress"));
		Assert.Contains("EDU done pos (960, 620, 0) text \"Done! EDU mode is on.\"", Seg(o, "show \"EDU done"));
		Assert.Matches("EDU icon .* material edu_on", Seg(o, "show EDU"));
		Assert.Contains("pref EDU = 1", First(o, "prefs"));
		Assert.DoesNotContain("EDU window", Seg(o, "show EDU"));
		Assert.Matches("EDU icon .* material edu_off", o.After("show \"EDU icon"));
		Assert.Contains("pref EDU = 0", o.After("prefs"));
		// The cache was cleared: without internet the samples can't be had again.
		Assert.Contains("WWW ERROR", o.After("press"));
	}

	/// <summary>
	/// Offline, tapping EDU opens no window and shows a GUI label that is gone 3 s later. A
	/// download started offline shows Error, then a retry text, then the window resets to its info
	/// text; accepting online turns EDU on.
	/// </summary>
	[Fact]
	public void EduWindowShowsTheErrorAndResetsWithoutInternet()
	{
		string o = Play.Run("T", "wait 1.5", "swipe left", "wait 1", "internet off", "tap EDU", "wait 0.3", "show", "wait 3", "show \"Label T\"",
			"internet on", "tap EDU", "wait 0.3", "internet off", "press \"EDU accept\"", "wait 0.1", "show \"EDU progress\"", "wait 1.5", "show \"EDU window\"", "wait 1.5", "show \"EDU window\"",
			"internet on", "press \"EDU accept\"", "wait 2.2", "show EDU");
		Assert.Contains("GUI label: You need internet for this, please try late", First(o, "show"));
		Assert.DoesNotContain("EDU window", First(o, "show"));
		Assert.DoesNotContain("GUI label", Seg(o, "show \"Label T"));
		Assert.Contains("text \"Error\"", Seg(o, "show \"EDU progress"));
		string windows = o.After("show \"EDU progress");
		Assert.Contains("EDU progress pos (960, 460, 0) text \"please trying again\"", windows);
		Assert.Contains("EDU info pos (960, 620, 0) text \"EDU mode downloads", Seg(o, "show \"EDU window"));
		Assert.DoesNotContain("EDU progress", Seg(o, "show \"EDU window"));
		Assert.DoesNotContain("EDU downloading", Seg(o, "show \"EDU window"));
		Assert.Matches("EDU icon .* material edu_on", o.After("show EDU"));
	}

	/// <summary>
	/// After the nine tutorial steps and a return to the menu, Play loads the first game with the
	/// internet off.
	/// </summary>
	[Fact]
	public void PlayStartsTheFirstGameAtOnceWithoutInternet()
	{
		string o = Play.Run("M", Tutorial.Concat(new[] { "load MenuPrincipal", "wait 0.5", "internet off", "tap Play" }).ToArray());
		Assert.Contains("scene loaded: malariaspot1", Seg(o, "tap Play"));
	}

	/// <summary>
	/// After the tutorial and the hideAssets4PrimeraVez call, offline Play loads nothing and shows
	/// the internet label, which is gone later with Loading inactive. Online it loads the game, and
	/// once EDU is downloaded, offline Play opens the first EDU sample.
	/// </summary>
	[Fact]
	public void LaterGamesNeedInternetOrEdu()
	{
		string o = Play.Run("M", Tutorial.Concat(new[] { "call \"Main Camera\" GUIController.hideAssets4PrimeraVez", "load MenuPrincipal", "wait 0.5",
			"internet off", "tap Play", "wait 2.5", "show \"Label M\"", "wait 1", "show Loading", "internet on", "tap Play", "wait 0.5",
			"load MenuPrincipal", "wait 0.5", "swipe left", "wait 1", "tap EDU", "wait 0.3", "press \"EDU accept\"", "wait 1.2",
			"internet off", "swipe right", "wait 1", "tap Play", "wait 3", "show Plane" }).ToArray());
		// The span runs from the first internet off to the internet on, so it leaves out the later
		// offline EDU Play.
		Assert.DoesNotContain("scene loaded", o.Substring(o.IndexOf("> internet off")).Split("> internet on")[0]);
		Assert.Contains("GUI label: You need internet for this, please try late", Seg(o, "show \"Label M\""));
		Assert.DoesNotContain("GUI label", Seg(o, "show Loading"));
		Assert.Contains("Loading (inactive)", Seg(o, "show Loading"));
		Assert.Contains("scene loaded: malariaspot1", o.After("internet on").Split("> load")[0]);
		Assert.Contains("scene loaded: malariaspot1", o.After("tap Play"));
		Assert.Contains("texture M_EDU0 300x200", o.After("show Plane"));
	}

	/// <summary>
	/// Escape quits at once: the show after it prints nothing, not even its prompt, so the output
	/// ends with the quit line.
	/// </summary>
	[Fact]
	public void BackKeyQuits()
	{
		string o = Play.Run("T", "wait 1.5", "key escape", "show");
		Assert.EndsWith("> key escape\napplication quit\n", o);
	}
}
