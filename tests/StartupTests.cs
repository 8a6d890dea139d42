/*
 * Checks the Startup scene's opening: three logos fade in one after another, each about 4.4 s
 * after the last. The home menu is then switched off and the loading screen shows. A second later
 * the hub level's load is logged.
 */
using UnityEngine;
using Xunit;

public class StartupTests
{
	/// <summary>
	/// Red channel of the logo's first material, read as its fade amount; 0.45 to 0.55 is asserted
	/// half a second into each logo.
	/// </summary>
	static float Shade(string logo) { return GameObject.Find(logo).renderer.materials[0].color.r; }

	[Fact]
	public void LogosFadeInTurnThenTheLoadingScreenRisesAndTheFirehouseIsAsked()
	{
		Play.Start("Startup");
		Play.Run(0.5f);
		Assert.InRange(Shade("pelbelix_logo"), 0.45f, 0.55f);
		Assert.Null(GameObject.Find("alvetia_logo"));
		Assert.Null(GameObject.Find("sf_logo"));

		Play.Run(4.4f);
		Assert.Null(GameObject.Find("pelbelix_logo"));
		Assert.InRange(Shade("alvetia_logo"), 0.45f, 0.55f);

		Play.Run(4.4f);
		Assert.InRange(Shade("sf_logo"), 0.45f, 0.55f);
		// The home menu stays enabled through the third logo and is off once the loading screen
		// has shown.
		Assert.True(WiiUCore.homeMenuEnabled);

		Play.Run(4.4f);
		Assert.False(WiiUCore.homeMenuEnabled);
		LoadingScreenUI loading = Object.FindObjectOfType<LoadingScreenUI>();
		Assert.True(loading.loadingScreen.activeSelf);
		Assert.DoesNotContain("Initial Firehouse", Play.Log);

		// The level load is logged only after this extra second, when the loading screen's fade
		// value has reached 1.
		Play.Run(1f);
		Assert.Contains("Loading level 'Initial Firehouse'", Play.Log);
		Assert.Equal(1f, loading.loadingScreenFadeValue);
	}
}
