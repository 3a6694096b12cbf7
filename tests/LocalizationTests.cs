/*
 * Runs the menu with a Spanish and a French second start word and checks the gallery label and the
 * stored lang pref; French falls back to English.
 */
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void TextsFollowTheDeviceLanguageAndFallBackToEnglish()
	{
		string spanish = Play.Run("M Spanish", "wait 1.5", "show \"Gallery text\"", "prefs");
		string french = Play.Run("M French", "wait 1.5", "show \"Gallery text\"", "prefs");
		Assert.Contains("text \"Galería\"", spanish.After("show"));
		Assert.Contains("pref lang = Spanish", spanish.After("prefs"));
		Assert.Contains("text \"Gallery\"", french.After("show"));
		Assert.Contains("pref lang = English", french.After("prefs"));
	}
}
