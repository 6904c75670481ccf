/*
 * Checks the racing tutorial's help flow and text: a confirm box that pauses the race, topic
 * buttons that swap the title, detail text and movie, closing back to the pause menu, and titles
 * chosen by config._language.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void confirmBoxPausesTheRaceAndOpensTheTopics () {
		config._language = 1;
		Game.race(1, 2, 1);
		commonVariables._showRacingTutorial = true;
		racingTutorial tut = Game.get<racingTutorial>("tutorial");
		Game.run("frames 1");
		Assert.Equal("Accelerating and Steering", tut._titleLabel.text);

		Assert.True(Game.until(2, 10f));
		Game.run("frames 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(tut._confirmHelp[0].activeSelf);

		Game.run("click tutorial confirmShowHelp");
		Assert.False(tut._confirmHelp[0].activeSelf);
		Assert.True(tut._tutorialRoot.activeSelf);

		Game.run("click tutorial btn10");
		Assert.Equal("Using Assist Equipment", tut._titleLabel.text);
		Assert.StartsWith("An assist equipment module", tut._detailLabel.text);
		// A topic without a movie shows the placeholder texture, while btn02 maps to _movTex[1].
		Assert.Same(tut._noImgTexture, tut._movPlace.mainTexture);

		Game.run("click tutorial btn02");
		MovieTexture mov = (MovieTexture)tut._movPlace.mainTexture;
		Assert.Same(tut._movTex[1], mov);
		Assert.True(mov.isPlaying && mov.loop);

		Game.run("click tutorial closePanel");
		Assert.False(tut._tutorialRoot.activeSelf);
		Assert.True(tut._poseMenu.activeSelf);

		Game.run("click tutorial confirmCloseHelp", "frames 1");
		// Closing resumes time, and the second confirm box hides itself after about four seconds.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(tut._confirmHelp[1].activeSelf);
		Game.run("seconds 4.1");
		Assert.False(tut._confirmHelp[1].activeSelf);
		Game.noExceptions();
	}

	[Fact]
	public void textsFollowTheLanguage () {
		config._language = 4;
		Game.race(2, 2, 1);
		Game.run("frames 1", "click tutorial btn09");
		Assert.Equal("리버스 시프트", Game.get<racingTutorial>("tutorial")._titleLabel.text);
		// The language setting is static, so it is put back for later tests.
		config._language = 1;
	}
}
