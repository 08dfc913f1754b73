/*
 * Checks the welcome banner and the language choice. Continue fades the banner out, a language
 * picked there changes the texts in the banner and the menu and survives a restart on the same
 * PlayerPrefs file, and resetting the language returns to first-time loading.
 */
using UnityEngine;
using Xunit;

public class LanguageTests {

	[Fact]
	public void ContinueHidesTheBannerAfterItsFade () {
		Play.Begin();
		Assert.True(Play.Shows("label: Welcome"));

		Play.Click("Continue");
		// The banner still shows 0.2 seconds after Continue and is gone by 0.6, so its fade ends
		// in between.
		Play.Frames(0.2f);
		Assert.True(Play.Shows("label: Welcome"));
		Play.Frames(0.4f);
		Assert.False(Play.Shows("label: Welcome"));
		Assert.True(UserStatus.hasBannerDisplayed);
	}

	[Fact]
	public void ALanguagePickedInTheBannerShowsEverywhereAndOutlastsARestart () {
		Play.Begin();
		Play.Click("日本語");
		Play.Frames(0.1f);
		string header = Localizer.Content["opening"]["header"];
		Assert.NotEqual("Welcome", header);
		Assert.True(Play.Shows("label: " + header));

		Play.Key("escape");
		Assert.True(Play.Shows("button: " + Localizer.Content["thinkgear"]["backtogame"]));
		Assert.False(Play.Shows("button: Back"));

		// Restarts with the same PlayerPrefs file, so the saved language must be read back rather
		// than asked for again.
		Play.Begin(Engine.PrefsFile);
		Assert.Equal(Localizer.Language.jp, Localizer.appLanguage);
		Assert.True(Play.Shows("label: " + header));
		Assert.False(Localizer.isFirstTimeLoading);
	}

	[Fact]
	public void ResetLanguageBringsBackFirstTimeLoading () {
		Play.Begin();
		Play.Click("한국어");
		Play.Frames(0.1f);
		Assert.False(Localizer.isFirstTimeLoading);

		Play.Key("escape");
		Play.Key("`");
		Play.Click(Localizer.Content["thinkgear"]["resetlang"]);
		Play.Frames(0.1f);
		Assert.True(Localizer.isFirstTimeLoading);
		Assert.True(Play.Shows("button: Back"));

		Play.Key("escape");
		Assert.True(Play.Shows("label: Welcome"));
		Assert.Contains("한국어", Engine.Screen);
	}
}
