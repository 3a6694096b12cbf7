/*
 * Drives scripted runs of both tutorials through Play.Run and checks the printed output, scene
 * loads and saved prefs. Said.Of cuts the output back into per-command blocks, so each assertion
 * looks only at what one command printed. The shared command lists are concatenated to reach later
 * states, and repeated commands are told apart by their index in order of appearance.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public static class Said
{
	/// <summary>What the command cmd printed, up to the next command: its last time, or its n-th (from 0).</summary>
	public static string Of(this string output, string cmd, int n = -1)
	{
		// Splitting on "\n> " makes each block start with its command line, and the exact trimmed
		// match keeps "show" from also picking "show b1"; with "a\n> wait 1\nX\n> wait 1\nY",
		// Of("wait 1", 0) gives "wait 1\nX" and Of("wait 1") gives "wait 1\nY".
		string[] said = output.Split("\n> ").Where(b => b.Split('\n')[0].Trim() == cmd).ToArray();
		// Throws if cmd never ran (Last on an empty array) or if n is past its last run.
		return n < 0 ? said.Last() : said[n];
	}
}

public class TutorialTests
{
	static readonly string[] Menu = { "wait 2", "tap \"How to play\"", "wait 0.5" };
	/// <summary>The tuberculosis tutorial's first half, steps 0 to 9, all answers right.</summary>
	static readonly string[] FirstHalf = Menu.Concat(new[] { "press tap2continue", "press tap2continue", "press tap2continue",
		"press tap2continue", "wait 1.2", "press botonBacilo", "wait 1.1", "press botonGuarrato", "wait 1.1",
		"press botonGuarrato", "wait 1.1", "press botonBacilo", "wait 1.1", "press tap2continue", "wait 0.4" }).ToArray();

	/// <summary>From the menu's Play, or already in the game: the tutorial sample, an unknown sample, a training sample; level 3.</summary>
	internal static readonly string[] ThreeRounds = { "wait 1", "tap Plane 0.2 0.6667", "tap Plane 0.5 0.4", "tap Plane 0.8 0.7",
		"wait 3", "tap Plane 0.3 0.3", "tap Plane 0.6 0.6", "press BotonOK", "wait 4", "tap Plane 0.25 0.2667", "tap Plane 0.625 0.6667", "wait 4" };

	[Fact]
	public void TuberculosisTutorialEndsInTheMenuThenCountsOnceLevelThreeIsReached()
	{
		// FirstHalf runs twice: the first pass ends in the menu, and the three rounds in between
		// reach level 3 (checked through prefs), so the second pass goes from step 9 into the
		// counting part.
		string o = Play.Run("T", FirstHalf.Concat(new[] { "show Play", "tap Play" }).Concat(ThreeRounds).Append("load MenuPrincipal")
			.Concat(FirstHalf).Concat(new[] { "show fase3", "press tap2continue", "wait 0.6", "show", "press b1", "wait 0.05", "show b1",
			"press b1", "press b2", "wait 0.9", "show text2_4", "wait 0.2", "show text2_4", "show b1", "press b1", "wait 1.1", "press b5",
			"wait 1.1", "show baciloD", "press b10", "wait 1.1", "prefs" }).ToArray());
		// Index 0 picks the first pass's closing wait, since the second pass also has a "wait 0.4"
		// block.
		Assert.Contains("scene loaded: MenuPrincipal", o.Of("wait 0.4", 0));
		Assert.Contains("Play [celulaPlay]", o.Of("show Play"));
		Assert.Contains("pref level = 3", o.Of("prefs"));
		Assert.Contains("textAprendeACalcular1 pos (960, 700, 0) text \"Now learn to count", o.Of("show fase3"));
		Assert.Contains("text2_4 pos (960, 950, 0) text \"How many are there in the circle?\" alpha 1", o.Of("show"));
		Assert.Equal(2, Regex.Matches(o.Of("show"), "baciloB_").Count);
		// The "\d+" after "0." accepts whatever fractional angle the shake leaves at that instant.
		Assert.Matches("b1 pos \\(660, 150, 0\\) rot \\(0, 0, 0.\\d+\\) button \\(not interactable\\)", o.Of("show b1", 0)); // shaken
		// Index 1 is the press 0.05 s after the first one, made while b1 is still not
		// interactable.
		Assert.Contains("b1 can't be pressed (not interactable)", o.Of("press b1", 1));
		Assert.Contains("How many are there", o.Of("show text2_4", 0));
		Assert.Contains("Now count these.", o.Of("show text2_4", 1));
		Assert.Contains("b1 pos (660, 150, 0) button image", o.Of("show b1", 1));
		Assert.Equal(10, Regex.Matches(o.Of("show baciloD"), "baciloD_").Count);
		// The last "wait 1.1" is the one after b10 is pressed.
		Assert.Contains("scene loaded: malariaspot1", o.Of("wait 1.1"));
		Assert.Contains("pref primeraParteTutorialVisto = 1", o.Of("prefs"));
		Assert.Contains("pref segundaParteTutorialVisto = 1", o.Of("prefs"));
	}

	[Fact]
	public void MalariaTutorialTeachesTheAnswersThenStartsTheGame()
	{
		string o = Play.Run("M", Menu.Concat(new[] { "show fase1", "press tap2continue", "wait 0.6", "show fase2",
			"press tap2continue", "press tap2continue", "wait 1.2", "press botonGuarrato", "wait 0.3", "show imgMal", "show text2_3",
			"wait 1", "press botonBacilo", "wait 0.3", "show imgBien", "wait 0.6", "show text2_3", "wait 0.2", "show text2_3",
			"press botonGuarrato", "wait 1.1", "press botonGuarrato", "wait 1.1", "press botonBacilo", "wait 1.1",
			"press iconoGaleria", "show gallery", "press tap2continue", "wait 2.6", "show textMuyBienPuedesJugar", "show iconoTap2Conitnue", "press tap2continue", "wait 0.1", "prefs" })
			.ToArray());
		Assert.Contains("scene loaded: aprendizajeMalaria", o);
		Assert.Contains("textIntro pos (960, 700, 0) text \"Welcome!", o.Of("show fase1"));
		Assert.Contains("text2_1 pos (960, 950, 0) text \"This is how a sample looks under the microscope.\" alpha 1", o.Of("show fase2"));
		Assert.Contains("sprite mal alpha 0.9", o.Of("show imgMal"));
		Assert.Contains("Not quite. Look again", o.Of("show text2_3", 0));
		Assert.Contains("sprite bien alpha 0.9", o.Of("show imgBien"));
		Assert.Contains("Not quite. Look again", o.Of("show text2_3", 1)); // 0.9 s after the right answer
		Assert.Contains("What about this one?", o.Of("show text2_3", 2));
		Assert.Contains("gallery pos", o.Of("show gallery"));
		Assert.Contains("You are ready to play.\" alpha 1", o.Of("show textMuyBienPuedesJugar"));
		Assert.Contains("iconoTap2Conitnue pos (1750, 130, 0)", o.Of("show iconoTap2Conitnue")); // step 8's hint, at 2.5 s
		Assert.Contains("scene loaded: malariaspot1", o.Of("wait 0.1"));
		Assert.Contains("pref primeraParteTutorialVisto = 1", o.Of("prefs"));
	}

	[Fact]
	public void TapHintShowsAfterItsDelayOnlyOnItsOwnStep()
	{
		string o = Play.Run("T", Menu.Concat(new[] { "wait 0.5", "press tap2continue", "wait 2", "show iconoTap2Conitnue",
			"wait 2.1", "show iconoTap2Conitnue", "press tap2continue", "show iconoTap2Conitnue" }).ToArray());
		Assert.Contains("iconoTap2Conitnue (inactive)", o.Of("show iconoTap2Conitnue", 0)); // step 0's, at 2.5 s, is stale
		Assert.Contains("iconoTap2Conitnue pos (1750, 130, 0)", o.Of("show iconoTap2Conitnue", 1)); // step 1's, at 4 s
		// Read right after the press, so the hint must be off as soon as its step ends.
		Assert.Contains("iconoTap2Conitnue (inactive)", o.Of("show iconoTap2Conitnue", 2));
	}

	[Fact]
	public void TuberculosisStepNineGoesBackToTheMenuBelowLevelThree()
	{
		// Seen once, but level 0: the second run through step 9 goes to the menu again, not to counting.
		string o = Play.Run("T", FirstHalf.Concat(FirstHalf.Skip(1)).ToArray());
		// Splitting on the scene name gives one more piece than it has occurrences, so Length - 1
		// counts two loads, one per pass.
		Assert.Equal(2, o.Split("scene loaded: aprendizajeTuber").Length - 1);
		Assert.Contains("scene loaded: MenuPrincipal", o.Of("wait 0.4"));
		// With no malariaspot1 anywhere, neither pass went on to the game.
		Assert.DoesNotContain("malariaspot1", o);
	}

	[Fact]
	public void BackKeyLeavesEitherTutorialForTheMenu()
	{
		// The malaria run leaves after three taps into its steps and the tuberculosis run right
		// after entering; Of("key escape") keeps each check to what the key itself caused.
		string m = Play.Run("M", Menu.Concat(new[] { "press tap2continue", "press tap2continue", "press tap2continue", "key escape" }).ToArray());
		string t = Play.Run("T", Menu.Append("key escape").ToArray());
		Assert.Contains("scene loaded: MenuPrincipal", m.Of("key escape"));
		Assert.Contains("scene loaded: MenuPrincipal", t.Of("key escape"));
	}
}
