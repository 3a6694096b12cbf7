using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The game scene, played from the start command: the tutorial sample, the four phases
/// of server samples, the round's time, the feedback phrase and the score record.</summary>
public class GameTests
{
	// The tutorial sample's three parasites, at U,V across the plane (mask pixel / image size).
	static readonly string[] Tutorial = { "wait 2", "load malariaspot1", "wait 1", "tap Plane 0.2 0.6667", "tap Plane 0.5 0.4", "tap Plane 0.8 0.7" };

	// One game from level 0 to the end: tutorial, 201 (phase 2), 101 (phase 1), 202 (phase 4),
	// 102 (phase 3, timed out with the pie menu open), 103 (phase 3), then no unknown sample is left.
	static readonly Lazy<string[]> Rounds = new Lazy<string[]>(() => Regex.Split(Play.Run("M",
		"wait 2", "load malariaspot1", "wait 1", "show PistaPrimeraVez",
		"tap Plane 0.1 0.1", "show Puntos(Clone)", "tap Plane 0.8 0.2", "tap Plane 0.2 0.6667", "show PistaPrimeraVez",
		"tap Plane 0.2 0.6667", "tap Plane 0.5 0.4", "show TextoTiempo", "tap Plane 0.8 0.7", "show Plane", "wait 3",
		"tap Plane 0.3 0.3", "tap Plane 0.6 0.6", "tap Plane 0.7 0.3", "tap Plane 0.3 0.3", "show Plane", "show BotonOK", "press BotonOK", "wait 4",
		"show BotonOK", "tap Plane 0.25 0.2667", "tap Plane 0.825 0.3", "tap Plane 0.625 0.6667", "wait 4",
		"tap Plane 0.5 0.5", "wait 2", "show PieMenu", "press BotonRacimo2_4", "wait 1", "tap Plane 0.3 0.7", "wait 2",
		"press BotonRacimo10_", "wait 1", "tap Plane 0.7 0.3", "wait 2", "press BotonRacimo1", "wait 1",
		"tap Plane 0.7 0.3", "show Plane", "press BotonOK", "wait 4",
		"tap Plane 0.6667 0.3333", "wait 2", "show PieMenu", "press BotonHidePieMenu", "wait 1",
		"tap Plane 0.2667 0.7333", "wait 2", "press BotonRacimo1", "show PieMenu", "wait 60",
		"tap Plane 0.3 0.5", "wait 2", "press BotonRacimo10_", "wait 1", "tap Plane 0.75 0.7333", "wait 2", "press BotonRacimo1", "wait 1",
		"show \"Main Camera\"", "show Plane", "wait 4"), "server: getImg"));

	// Tuberculosis: one tutorial hit, a disc drawn, the tutorial finished, a score record, the scene again.
	static readonly Lazy<string> Tuber = new Lazy<string>(() => Play.Run("T", Tutorial.Take(4).Concat(new[] {
		"show Plane", "call \"Main Camera\" PlayerController.Circle Plane 50 50 10 1,0,0", "show Plane" }).Concat(Tutorial.Skip(4)).Concat(new[] {
		"wait 2", "call \"Main Camera\" WWWCalls.mandarScore Ana ana@example.org Team1", "wait 1", "load malariaspot1", "wait 1", "show" }).ToArray()));

	static string[] Sounds(string o) => Regex.Matches(o, "sound: (\\w+)").Select(m => m.Groups[1].Value).ToArray();
	static int Count(string o, string s) => Regex.Matches(o, Regex.Escape(s)).Count;

	[Fact]
	public void TutorialSampleHitsAndMissesUntilAllAreFound()
	{
		string o = Rounds.Value[0];
		Assert.Contains("texture muestraTutorial 400x300", o);
		Assert.Contains("PistaPrimeraVez pos (960, 900, 0) image alpha 1", o.Split("> tap")[0]);
		Assert.Contains("PistaPrimeraVez (inactive)", o.After("show PistaPrimeraVez"));
		// Empty sample, the dirt circle (n -1) and a parasite already found are misses.
		Assert.Equal(new[] { "fallo", "fallo", "acierto", "fallo", "acierto", "acierto" }, Sounds(o));
		Assert.Equal(3, Count(o.After("show Plane"), "IconoAcierto(Clone)"));
		Assert.Equal(3, Count(o.After("show Plane"), "IconoFallo(Clone)"));
		Assert.Contains("text \"-2s\"", o.After("show Puntos").Split("> tap")[0]);
		// 60 s, about 1.5 s played, three misses of 2 s each.
		Assert.Contains("TextoTiempo pos (120, 1020, 0) text \"53\"", o);
		Assert.DoesNotContain("saveClicks", o);
		Assert.StartsWith(" version=40 yaVistas= entrenaOdesco=desconocida", Rounds.Value[1]);
	}

	[Fact]
	public void TrainingSamplesTapInPhaseOneAndZoomAndCountInPhaseThree()
	{
		string phase1 = Rounds.Value[2], timedOut = Rounds.Value[4], phase3 = Rounds.Value[5];
		Assert.Contains("BotonOK (inactive)", phase1);
		Assert.Equal(new[] { "acierto", "fallo", "acierto" }, Sounds(phase1));
		// A tap on the 0 circle zooms in and opens the menu with its message only.
		string message = timedOut.Split("> press BotonHidePieMenu")[0];
		Assert.Contains("BotonInsuficiente pos", message);
		Assert.DoesNotContain("BotonRacimo1", message);
		// A wrong range costs time and is disabled; the others stay.
		string menu = timedOut.After("show PieMenu");
		Assert.Contains("sound: fallo (volume 1) (x2)\n> show PieMenu", timedOut);
		Assert.Contains("BotonRacimo1 pos (760, 740, 0) button (not interactable)", menu);
		Assert.Contains("BotonRacimo5_10 pos (760, 340, 0) button image", menu);
		// After the time ran out with the menu open, the next sample takes taps and counts again.
		Assert.Equal(new[] { "acierto", "acierto" }, Sounds(phase3));
		string end = phase3.After("show \"Main Camera\"");
		Assert.Contains("camera size 3.75", end);
		Assert.Equal(2, Count(end, "CirculoReferencia(Clone) [Parasitos]"));
		Assert.Equal(2, Count(end, "IconoAcierto(Clone) [Parasitos]"));
		// The last rounds' icons went with their holders.
		Assert.Equal(2, Count(end, "New Game Object"));
	}

	[Fact]
	public void UnknownSamplesTakeMarksThatASecondTapRemovesAndOkSendsThem()
	{
		string phase2 = Rounds.Value[1], phase4 = Rounds.Value[3];
		Assert.Contains("texture 201 400x300", phase2);
		Assert.Contains("BotonOK pos (1800, 120, 0) button", phase2);
		Assert.Equal(2, Count(phase2.After("show Plane"), "IconoIncognita(Clone) [Parasitos]"));
		Assert.Contains("muestra=201 typeOfSample=1 level=1 detected=2 typeOfClick=0 clicks=[{\"x\":240.00002,\"y\":180,\"n\":88},{\"x\":279.99997,\"y\":90,\"n\":88}]", phase2);
		// Phase 4: each mark is zoomed on and counted with the pie menu; the third is removed.
		Assert.Contains("BotonRacimo10_ pos", phase4.After("show PieMenu"));
		Assert.Equal(2, Count(phase4.After("show Plane"), "IconoIncognita(Clone) [Parasitos]"));
		Assert.Contains("muestra=202 typeOfSample=1 level=3 detected=13 typeOfClick=0 clicks=[{\"x\":150,\"y\":150,\"n\":2},{\"x\":90,\"y\":210,\"n\":10}]", phase4);
	}

	[Fact]
	public void EachPhaseSendsTheScoreOfItsRulesAndTheLevelChoosesThePhase()
	{
		string[] r = Rounds.Value;
		// Phase 1 counts hits, 2 every mark, 3 and 4 weigh the counts 1, 2, 5, 10 as 1, 3, 8, 10.
		Assert.Contains("level=1 detected=2", r[1]);
		Assert.Contains("fase=2", r[1]);
		Assert.StartsWith(" version=40 yaVistas= entrenaOdesco=entrena", r[2]);
		Assert.Contains("muestra=101 typeOfSample=0 level=2 detected=2", r[2]);
		Assert.Contains("\"n\":-77}", r[2]);
		Assert.Contains("fase=1", r[2]);
		Assert.StartsWith(" version=40 yaVistas=201, entrenaOdesco=desconocida", r[3]);
		Assert.Contains("fase=4", r[3]);
		Assert.StartsWith(" version=40 yaVistas=101, entrenaOdesco=entrena", r[4]);
		Assert.Contains("muestra=102 typeOfSample=0 level=4 detected=0 typeOfClick=0 clicks=[{\"x\":80.01,\"y\":219.98997,\"n\":-100}] lang=English fase=3", r[4]);
		Assert.StartsWith(" version=40 yaVistas=101,102, entrenaOdesco=entrena", r[5]);
		Assert.Contains("muestra=103 typeOfSample=0 level=4 detected=11", r[5]);
		Assert.Contains("fase=3", r[5]);
	}

	[Fact]
	public void AllSamplesSeenThanksThePlayerAnOutdatedVersionGoesToTheMenuAndThePhraseShows()
	{
		Assert.StartsWith(" version=40 yaVistas=201,202, entrenaOdesco=desconocida\nscene loaded: itsAllDoneThankYou", Rounds.Value[6]);
		string outdated = Play.RunWith("41", "M", Tutorial.Append("wait 3").ToArray()).After("wait 3");
		Assert.Contains("server: getImg version=40", outdated);
		Assert.Contains("scene loaded: MenuPrincipal", outdated);
		// The phrase fetched in the first game shows in the next.
		Assert.Contains("server: dameMensaje version=40 lang=English", Tuber.Value);
		Assert.Contains("TextoFrase pos (960, 60, 0) text \"Players have sent 0 sets of taps with 0 taps in all\"", Tuber.Value.After("show"));
		// Offline when the game starts: the phrase is asked for again once.
		string offline = Play.Run("M", "wait 2", "internet off", "load malariaspot1", "wait 0.05", "internet on", "wait 1", "prefs").After("internet on");
		Assert.Contains("server: dameMensaje version=40 lang=English", offline);
		Assert.Contains("pref frase = Players have sent", offline);
	}

	[Fact]
	public void ADeviceWithADecimalCommaReadsTheMaskAndSendsTheTapsWithDots()
	{
		string o = Play.RunIn("es_ES.UTF-8", null, "M", Tutorial.Take(3).Concat(new[] { "tap Plane 0.1 0.1" }).Concat(Tutorial.Skip(3))
			.Concat(new[] { "wait 3", "tap Plane 0.6 0.6", "press BotonOK", "wait 1" }).ToArray());
		// The tutorial mask's second circle has a radius of 30.5, so the corner is empty.
		Assert.Equal(new[] { "fallo", "acierto", "acierto", "acierto", "acierto" }, Sounds(o));
		Assert.Contains("clicks=[{\"x\":240.00002,\"y\":180,\"n\":88}]", o);
	}

	[Fact]
	public void EduRoundsPlayTheBundleOfflineAndADirtCircleShowsItsMessage()
	{
		string o = Play.Run("M", new[] { "wait 2", "swipe left", "wait 2", "tap EDU", "wait 1", "press \"EDU accept\"", "wait 3", "internet off" }
			.Concat(Tutorial.Skip(1)).Concat(new[] { "wait 3", "show Plane", "tap Plane 0.2 0.25", "tap Plane 0.7333 0.7", "wait 3", "show Plane",
			"tap Plane 0.3 0.75", "wait 3", "tap Plane 0.5 0.3", "wait 2", "press BotonRacimo10_", "wait 1", "tap Plane 0.1667 0.8", "wait 2",
			"press BotonRacimo1", "wait 3", "tap Plane 0.2667 0.35", "wait 2", "show PieMenu", "press BotonGuarrato", "wait 1", "show PieMenu", "prefs" }).ToArray()).After("internet off");
		Assert.DoesNotContain("server:", o);
		Assert.Contains("texture M_EDU0 300x200", o.Split("> tap Plane 0.2 0.25")[0]);
		Assert.Contains("texture M_EDU1 300x200", o.Split("> tap Plane 0.3 0.75")[0].After("show Plane"));
		// Level 4 is phase 3: the bundle's fourth sample has a dirt circle (n -1) there.
		string message = o.Split("> press BotonGuarrato")[0].After("show PieMenu");
		Assert.Contains("BotonGuarrato pos (960, 760, 0) button", message);
		Assert.DoesNotContain("BotonRacimo", message);
		Assert.Contains("PieMenu (inactive)", o.After("show PieMenu"));
		Assert.Contains("pref level = 4", o);
	}

	[Fact]
	public void MissCostsTwoSecondsAndTimeOutSendsTheTapsAndRepeatsTheLevel()
	{
		string o = Play.Run("M", Tutorial.Concat(new[] { "wait 3", "press BotonOK", "wait 4", "show TextoTiempo",
			"tap Plane 0.1 0.9", "show TextoTiempo", "wait 55", "wait 1", "wait 2", "prefs" }).ToArray());
		string[] miss = o.Split("> tap Plane 0.1 0.9");
		Assert.Contains("TextoTiempo pos (120, 1020, 0) text \"58\"", miss[0].After("show TextoTiempo"));
		Assert.Contains("TextoTiempo pos (120, 1020, 0) text \"56\"", miss[1]);
		Assert.DoesNotContain("server:", o.After("wait 55").Split("> wait 1")[0]);
		Assert.Contains("muestra=101 typeOfSample=0 level=2 detected=0 typeOfClick=0 clicks=[{\"x\":40,\"y\":270,\"n\":-77}]", o.After("wait 1"));
		Assert.Contains("server: getImg version=40 yaVistas=101, entrenaOdesco=entrena", o.After("wait 2"));
		Assert.Contains("pref level = 2", o.After("prefs"));
	}

	[Fact]
	public void CirculoMatchesStrictlyInsideWithTheCountOrItsCodePlusOneHundred()
	{
		Circulo c = new Circulo(100, 80, 25, 2);
		Assert.True(c.contiene(new Vector2(110, 95), 2));
		Assert.False(c.contiene(new Vector2(125, 80), 2));
		Assert.False(c.contiene(new Vector2(100, 80), 1));
		Assert.True(new Circulo(new Vector2(100, 80), 25, 105).contiene(new Vector2(100, 80), 5));
		Assert.True(c.amICloseToThis(new Vector2(120, 80)));
		Assert.False(c.amICloseToThis(new Vector2(100, 105)));
	}

	[Fact]
	public void TuberculosisHitsDrawReferenceCirclesAndTheBackgroundFollowsTheLevel()
	{
		string o = Tuber.Value;
		Assert.Contains("CirculoReferencia(Clone) [Parasitos] pos (-3, 1.25, 1) scale (1.5, 1.5, 1.5)", o.Split("> call")[0]);
		Assert.Contains("log: fondo_tuber_0", o.Split("> tap")[0]);
		Assert.Contains("Fondo pos (0, 0, 20) sprite fondo_tuber_1", o.After("show"));
	}

	[Fact]
	public void ScoreRecordIsStoredWithoutTheMailUntilGdprIsAccepted()
	{
		string saved = Regex.Match(Tuber.Value, "server: saved Marcadores .*").Value;
		Assert.StartsWith("server: saved Marcadores score=1 name=Ana score_code=Team1 unityId=device-", saved);
		Assert.EndsWith(" level=1", saved);
		Assert.DoesNotContain("mail", saved);
	}

	[Fact]
	public void CircleDrawsADiscOnTheSampleTexture()
	{
		Assert.Contains("texture muestraTutorial 400x300 drawn 345px", Tuber.Value.After("call \"Main Camera\" PlayerController.Circle"));
	}
}
