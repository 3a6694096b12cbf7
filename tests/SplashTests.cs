/*
 * Checks that a run starts on the splash scene and loads MenuPrincipal only after the later 1 s
 * wait, not within 0.5 s.
 */
using Xunit;

public class SplashTests
{
	[Fact]
	public void SplashLoadsTheMenuAfterItsDelay()
	{
		string o = Play.Run("M", "wait 0.5", "show Bifurcador", "wait 1");
		Assert.StartsWith("scene loaded: splash", o);
		Assert.DoesNotContain("MenuPrincipal", o.After("wait 0.5").Split("> wait 1")[0]);
		Assert.Contains("scene loaded: MenuPrincipal", o.After("wait 1"));
	}
}
