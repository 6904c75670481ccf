/*
 * Drives the main menu scene through Game.run commands and checks its labels, panels, sounds,
 * saved values and achievements. The menu helper wipes saved player data, lets a test write
 * SaveData before the scene loads, sets grade, money and language 1, and loads mainMenu with one
 * frame so menuManageMain has run its start. Tests change static config flags such as _trialMode,
 * _language and _usingDebug and set them back afterwards, the trial and debug flags inside finally
 * blocks.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The saved callback runs after deletePlayerData and before the scene load, so whatever it
	/// writes is what the menu reads on start. offlineMode is set to false here, and the first test
	/// asserts the menu turns it back to true.
	/// </summary>
	static menuManageMain menu (int grade, int money, System.Action saved = null) {
		Host.exceptions.Clear();
		playerParameter.deletePlayerData();
		if (saved != null) saved();
		playerParameter._currentGrade = grade;
		playerParameter._currentMoney = money;
		config._language = 1;
		commonVariables._fleezeControl = 0;
		commonVariables._buildRefreshing = 0;
		PhotonNetwork.offlineMode = false;
		Game.run("scene mainMenu", "frames 1");
		return Game.get<menuManageMain>("menu");
	}

	/// <summary>
	/// Both the call's return value and the out flag must be true: the lookup succeeded and the
	/// achievement is set.
	/// </summary>
	static bool achieved (string name) {
		bool got;
		return SteamAchievements.GetAchievement(name, out got) && got;
	}

	[Fact]
	public void startShowsTheRecordsAndTheTrialAndBuildsTheMainMachine () {
		// A break count of 12 written through SaveData before loading must appear as the records
		// label "12".
		menuManageMain m = menu(1, 0, () => SaveData.SetInt("acvBreakCount", 12));
		Assert.True(PhotonNetwork.offlineMode);
		Assert.Equal(config._gameVersion, m._versionLabel.text);
		Assert.Equal("12", m._mydataBreak.text);
		// With trial mode on, the info label shows dashes instead of the money amount, and the
		// grand prix button is disabled.
		Assert.Equal("[ARTIST GRADE] TRIAL MODE   [CAPITAL] $-----", m._playerInfomationLabel.text);
		Assert.False(m._grandprixBtn.isEnabled);
		// loadSingleRaceGp is clicked while the grand prix button is disabled. After 1.1 seconds
		// the single-play tween is still at 0 and the grand prix title has not been set.
		Game.run("click menu loadSingleRaceGp", "seconds 1.1");
		Assert.Equal(0f, m._singlePlayTw.factor);
		Assert.NotEqual("BREAKARTS GRAND PRIX", m._singleTitleLabel.text);
		Assert.Equal(playerParameter._partsCodeMain, m._buildMachine._partsCode);
		Assert.Equal("[MAIN] STARTER", m._singleRaceMachineName.text);
		// The weight label is the status weight plus 3000.
		Assert.Equal("WEIGHT " + (m._status._currentWeight + 3000f), m._singleRaceMachineWeight.text);
		Game.run("seconds 1");
		// After one more second the main machine preview is fully built.
		Assert.True(m._buildMachine._isComplete);
		Game.run("click menu trialMesClose");
		Assert.False(m._trialMes.activeSelf);
		Game.noExceptions();
	}

	[Fact]
	public void aGradeUpShowsItsNoticeAndUnlocksItsAchievement () {
		config._trialMode = false;
		SteamAchievements.ClearAchievement("ACHIEVEMENT_04");
		SteamAchievements.ClearAchievement("ACHIEVEMENT_15");
		try {
			// Grade 3 with 130000 money is raised to grade 4 on load and shows the level-up
			// notice. ACHIEVEMENT_04 is only granted after 4.1 seconds.
			menuManageMain m = menu(3, 130000);
			Assert.Equal(4, playerParameter._currentGrade);
			Assert.True(m._lvLvuObj.activeSelf);
			Assert.False(achieved("ACHIEVEMENT_04"));
			Game.run("seconds 4.1");
			Assert.True(achieved("ACHIEVEMENT_04"));
			Assert.Equal("[ARTIST GRADE] 04-Painter   [CAPITAL] $130000 ( 41% )", m._playerInfomationLabel.text);
			Assert.True(m._grandprixBtn.isEnabled);

			// grade 9 makes 27 grand-prix classes and 108 race classes playable
			menu(9, 0);
			// Loading the menu at grade 9 grants ACHIEVEMENT_15 straight away, with no wait.
			Assert.True(achieved("ACHIEVEMENT_15"));
		} finally {
			// Trial mode is set back to true even if an assertion fails, because later tests
			// expect the trial labels.
			config._trialMode = true;
		}
		Game.noExceptions();
	}

	[Fact]
	public void noticesShowOnceEach () {
		// Grade 2 shows the _lvEarnGP notice and saves RGP as 1, which keeps the notice hidden on
		// the next load.
		menuManageMain m = menu(2, 0);
		Assert.True(m._lvEarnGP.activeSelf);
		Assert.Equal(1, SaveData.GetInt("RGP", 0));

		// The break count of 50 is set both in memory and in SaveData, so it holds after the scene
		// reload and brings up the secret01 notice.
		playerParameter._acvBreakCount = 50;
		SaveData.SetInt("acvBreakCount", 50);
		Game.run("scene mainMenu", "frames 1");
		m = Game.get<menuManageMain>("menu");
		Assert.False(m._lvEarnGP.activeSelf);
		Assert.True(m._lvSecret01Obj.activeSelf);
		Assert.Equal(1, SaveData.GetInt("secret01", 0));

		// A third load shows neither notice, because secret01 is now saved as 1.
		Game.run("scene mainMenu", "frames 1");
		Assert.False(Game.get<menuManageMain>("menu")._lvSecret01Obj.activeSelf);
		Game.noExceptions();
	}

	[Fact]
	public void thePreviewSwitchesBetweenMainAndSubEveryTenSeconds () {
		menuManageMain m = menu(1, 0);
		// closing the single-play menu leaves the other panels as they are
		Game.run("click menu loadSingleRaceUr", "seconds 1.1", "click menu closeSingleMenu", "seconds 1.1");
		Assert.Equal(0f, m._titleTweenAlpha.factor);
		Assert.Equal(1f, m._singlePlayTw.factor);
		Assert.Equal(1f, m._svPanel.value);
		// The 1.1 + 1.1 seconds of opening and closing plus 7.7 seconds make 9.9, just short of
		// the ten-second switch, so the main machine is still shown.
		Game.run("seconds 7.7");
		Assert.Equal(playerParameter._partsCodeMain, m._buildMachine._partsCode);
		bool loading = false;
		// The loading object may be visible for only a few frames, so it is OR-ed over 20 single
		// frames instead of checked once.
		for (int i = 0; i < 20; i++) {
			Game.run("frames 1");
			loading |= m._loadingObj.activeSelf;
		}
		Assert.True(loading);
		Assert.Equal(playerParameter._partsCodeSub, m._buildMachine._partsCode);
		Assert.Equal(playerParameter._colorSub, m._buildData._colorCode);
		// explodeCount of 1 shows the previous model was exploded once during the switch.
		Assert.Equal(1, m._exploder.explodeCount);
		Game.run("frames 1");
		// The sub name label updates one frame after the parts switch.
		Assert.Equal("[SUB] STARTER SUB", m._singleRaceMachineName.text);
		Game.run("seconds 1");
		Assert.False(m._loadingObj.activeSelf);
		// Ten seconds later the preview is back on the main machine.
		Game.run("seconds 10");
		Assert.Equal(playerParameter._partsCodeMain, m._buildMachine._partsCode);
		Game.noExceptions();
	}

	[Fact]
	public void buttonsDescribeThemselvesInTheChosenLanguage () {
		menuManageMain m = menu(1, 0);
		// Hovering title button 03 shows cursor 2 and fills description label 2 in English, the
		// language set by the helper.
		Game.run("click menu titleBtn03over");
		Assert.True(m._titleMenuCursors[2].activeSelf);
		Assert.Equal("Time Attack mode. Try to become the fastest artist in BreakArts.", m._descriptionLabels[2].text);
		// the clip is the sound asset
		Assert.Same(Resources.Load("sounds/se03"), SoundManager.Instance._se.clip);
		Game.run("click menu titleBtn03out");
		Assert.False(m._descriptionBoxes[2].activeSelf);

		config._language = 0;
		// After the language changes to 0, refreshDescriptionTextData is called before the next
		// hover so that label 2 shows the Japanese text.
		m.refreshDescriptionTextData();
		Game.run("click menu garageBtn01over");
		Assert.Equal("マシンの作成を行います。", m._descriptionLabels[2].text);
		Game.run("click menu loadSingleTatk");
		Assert.Equal("TIME ATTACK MODE", m._singleTitleLabel.text);
		Assert.StartsWith("好きなコース", m._singleTitleUnder.text);
		Game.run("seconds 1.1");
		Assert.Equal(1f, m._singlePlayTw.factor);
		Game.run("click menu closeSingleMenu", "seconds 1.1");
		Assert.Equal(0f, m._titleTweenAlpha.factor);
		// Closing the single menu plays se02, and decideLargeSE then plays se01 on the same
		// source.
		Assert.Equal("se02", SoundManager.Instance._se.clip.name);
		Game.run("click menu decideLargeSE");
		Assert.Equal("se01", SoundManager.Instance._se.clip.name);
		// The language is set back to 1 for later tests.
		config._language = 1;
		Game.noExceptions();
	}

	[Fact]
	public void theGarageAndOnlineButtonsGoThroughTheLoadingScene () {
		menu(1, 0);
		// garageMvDesign shows the loading scene for one frame, and machineBuilder is reached two
		// frames later.
		Game.run("click menu garageMvDesign", "frames 1");
		Assert.Equal("loading", Host.sceneName);
		Game.run("frames 2");
		Assert.Equal("machineBuilder", Host.sceneName);
		menu(1, 0);
		// The online button only needs to set _loadSceneName to omLobby for the check.
		Game.run("click menu onlineMultiPlay");
		Assert.Equal("omLobby", commonVariables._loadSceneName);
		System.IO.StringWriter log = new System.IO.StringWriter();
		// Host.log is pointed at a StringWriter to capture the quit and URL-opening calls that the
		// host writes there. It is reset to TextWriter.Null afterwards.
		Host.log = log;
		Game.run("click menu endGame", "click menu trialJumpGoodspage");
		Host.log = System.IO.TextWriter.Null;
		Assert.Contains("Application.Quit", log.ToString());
		Assert.Contains("Application.OpenURL https://goods-shop.example/", log.ToString());
	}

	[Fact]
	public void debugKeysDeleteDataAndMoveTheRating () {
		menuManageMain m = menu(5, 999);
		config._usingDebug = true;
		try {
			int rating = playerParameter._currentRating;
			// With _usingDebug on, F1 adds 100 to the rating and F2 takes it away again.
			Game.run("key F1 down", "frames 1", "key F1 up", "frames 1");
			Assert.Equal(rating + 100, playerParameter._currentRating);
			Game.run("key F2 down", "frames 1", "key F2 up", "frames 1");
			Assert.Equal(rating, playerParameter._currentRating);
			playerParameter._machineNameMain = "MINE";
			// Ctrl+F4 deletes the player data, back to grade 1, the STARTER name and the reset
			// info label.
			Game.run("key LeftControl down", "key F4 down", "frames 1", "key F4 up");
			Assert.Equal(1, playerParameter._currentGrade);
			Assert.Equal("STARTER", playerParameter._machineNameMain);
			Assert.Equal("[ARTIST GRADE] 01-Novice   [CAPITAL] $0 (0%)", m._playerInfomationLabel.text);
			// Ctrl+F9 turns on _alwaysSpVoice. The finally block clears it along with the debug
			// flag.
			Game.run("key F9 down", "frames 1", "key F9 up", "key LeftControl up");
			Assert.True(config._alwaysSpVoice);
		} finally {
			config._usingDebug = false;
			config._alwaysSpVoice = false;
		}
		Game.noExceptions();
	}
}
