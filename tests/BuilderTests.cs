/*
 * Runs the machine builder scene and checks its labels, alerts, exit buttons, status bars and the
 * parts code it saves, driving it with click and key commands through Game.run. Player data,
 * config and commonVariables are static, so builder resets them before loading the scene and
 * returns the machineBuilderUI named builder. Language 1 gives the English texts most asserts
 * expect; a test that changes the language or debug mode sets it back before it ends.
 */
using UnityEngine;
using Xunit;

public class BuilderTests
{
	/// <summary>
	/// Every static value the builder reads is reset here so one test's changes cannot leak into
	/// the next; the single frame after loading lets the scene's scripts start before the UI is
	/// read.
	/// </summary>
	static machineBuilderUI builder () {
		Host.exceptions.Clear();
		PlayerPrefs.DeleteAll();
		playerParameter.deletePlayerData();
		config._language = 1;
		config._usingDebug = false;
		commonVariables._fleezeControl = 0;
		commonVariables._buildRefreshing = 0;
		commonVariables._partsCollisionError = 0;
		commonVariables._alwaysRepaintMode = false;
		machineBuilderUI._underHelpNum = 0;
		Game.run("scene machineBuilder", "frames 1");
		return Game.get<machineBuilderUI>("builder");
	}

	static bool exitsOpen (machineBuilderUI b) {
		return b._mDesignExitBtn.isEnabled && b._wDesignExitBtn.isEnabled;
	}

	[Fact]
	public void machineAlertsShowInTheLanguageAndLockTheExits () {
		machineBuilderUI b = builder();
		Assert.Equal(2, commonVariables._currentPlace);
		Assert.Equal("", b._alertLabel.text);
		Assert.True(exitsOpen(b));

		// the modules of the machine's code are counted, and counted again when it changes
		Game.run("click builder currentlyMachineDesign", "frames 1");
		// The starter code has four 4-digit part groups before EDAL and counts as 4 modules
		// against a limit of 80; the code set next keeps three groups and reads 3.
		Assert.Equal("MODULES 4 / 80", b._currentlyModulesNumber.text);
		b._machineDesign._buildMachine._partsCode = "000100020003EDAL0105";
		Game.run("frames 2");
		Assert.Equal("MODULES 3 / 80", b._currentlyModulesNumber.text);
		// Forcing two emitters and 81 modules gives one alert line per fault, each ending in a
		// newline, locks both exits and the first lock button, and the label shows the count even
		// past the limit.
		b._machineDesign._emitterNum = 2;
		b._machineDesign._moduleNum = 81;
		Game.run("frames 1");
		Assert.Equal("[Only one emitter can be equipped at a time]\n[Module placement limit reached]\n", b._alertLabel.text);
		Assert.Equal("MODULES 81 / 80", b._currentlyModulesNumber.text);
		Assert.False(exitsOpen(b));
		Assert.False(b._alertLockBtns[0].isEnabled);

		// an overloaded machine is only a warning: the exits stay open, the test play and saving do not
		b._machineDesign._emitterNum = 1;
		b._machineDesign._moduleNum = 10;
		// An added load of 2000 trips the maximum check, yet only the second lock button is
		// disabled.
		playerParameter._addCurrentWeight = 2000f;
		Game.run("frames 1");
		Assert.Equal("[Data Load exceeds maximum limit]\n", b._alertLabel.text);
		Assert.True(exitsOpen(b));
		Assert.False(b._alertLockBtns[1].isEnabled);

		// Language 0 turns the same kind of alerts Japanese: four assists where three are allowed,
		// a key slot that duplicates another, and a load under 8000 after taking 6000 off.
		config._language = 0;
		b._machineDesign._assistNum = 4;
		b._machineDesign._astUsingKeySlot[1] = 2;
		playerParameter._addCurrentWeight = -6000f;
		Game.run("frames 1");
		Assert.Equal("[任意で使用可能なアシストモジュールは3つまでしか搭載できません]\n[アシストモジュールのキー配置が重複しています]\n[データ重量は8000以上必要です]\n", b._alertLabel.text);
		// Debug mode reopens the exits and the first lock button despite the alerts; debug and
		// language then go back to their builder values.
		config._usingDebug = true;
		Game.run("frames 1");
		Assert.True(exitsOpen(b) && b._alertLockBtns[0].isEnabled);
		config._usingDebug = false;
		config._language = 1;
		Game.noExceptions();
	}

	[Fact]
	public void weaponAlertsFollowTheWeaponBeingDesigned () {
		machineBuilderUI b = builder();
		// Ten frames let the left weapon's design load: the place becomes 4 and the weapon's limit
		// is 34 modules.
		Game.run("click builder currentlyWeaponDesignL", "frames 10");
		Assert.Equal(4, commonVariables._currentPlace);
		Assert.Equal(2, b._machineDesign._moduleNum);
		// Raising weight and lowering capacity and cooling gives the three weapon alerts, in this
		// order, and locks the exits.
		playerParameter._wAddWeight = 3000f;
		playerParameter._wAddCapacity = -250f;
		playerParameter._wAddBaseCooling = -90f;
		Game.run("frames 1");
		Assert.Equal("L-WEAPON", b._machineName.text);
		Assert.Equal("MODULES 2 / 34", b._currentlyModulesNumber.text);
		Assert.Equal("[Not enough capacity (Energy Reserves)]\n[Not viable - Not enough cooldown ability]\n[Maximum allowed data load of 4000]\n", b._alertLabel.text);
		Assert.False(exitsOpen(b));

		// the locked exit refuses the click; once the weapon is viable it leads back to the base
		string alerts = b._alertLabel.text;
		// Both clicks run while the alerts stand, so the place stays 4 and the alert text is
		// untouched.
		Game.run("click builder currentlyBase", "click builder backMain", "frames 1");
		Assert.Equal(4, commonVariables._currentPlace);
		Assert.Equal(alerts, b._alertLabel.text);
		playerParameter._wAddWeight = playerParameter._wAddCapacity = playerParameter._wAddBaseCooling = 0f;
		// After the modifiers are cleared one frame clears the alerts, and only then do the same
		// two clicks lead back to place 2.
		Game.run("frames 1", "click builder currentlyBase", "click builder backMain", "frames 1");
		Assert.Equal(2, commonVariables._currentPlace);
		Assert.Equal("", b._alertLabel.text);
		Game.noExceptions();
	}

	[Fact]
	public void theMachineStatusPanelShowsValuesDifferencesAndBars () {
		// the panel fills once the machine's build completes, and again after a main/sub switch
		machineBuilderUI b = builder();
		Game.run("frames 40");
		Assert.Equal("Shield Endurance: 20000", b._machineStatusLabels[0].text);
		Assert.Equal("Data Load: 12000 / 12000", b._machineStatusLabels[1].text);
		Assert.Equal("Lock-on Range: 350", b._machineStatusLabels[10].text);
		Assert.Equal(227, b._machineStatusBars[0].width);
		Assert.Equal(150, b._machineStatusBars[2].width);
		// Blanking the label first proves the main/sub switch refills it instead of leaving the
		// old text.
		b._machineStatusLabels[0].text = string.Empty;
		Game.run("click builder switchMainSub", "seconds 3");
		Assert.Equal("Shield Endurance: 20000", b._machineStatusLabels[0].text);

		playerParameter._addThrust = 50f;
		playerParameter._addMaxHealth = -1000;
		// Each changed line shows the new total, a colour tag and the difference in brackets:
		// thrust 200 + 50 = 250 in [00ccff], shield 20000 − 1000 = 19000 in [ff0000].
		Game.run("click builder refreshRightUnderStatusAssemble");
		Assert.Equal("Thrust: 250[00ccff] ( 50 )", b._machineStatusLabels[16].text);
		Assert.Equal("Shield Endurance: 19000[ff0000] ( -1000 )", b._machineStatusLabels[0].text);
		Assert.StartsWith("Speed: ", b._machineStatusLabels[2].text);
		Assert.Contains("[00ccff]", b._machineStatusLabels[2].text);
		Game.noExceptions();
	}

	[Fact]
	public void theWeaponPanelShowsValuesAndDifferences () {
		machineBuilderUI b = builder();
		Game.run("click builder currentlyWeaponDesignR", "frames 10");
		Assert.Equal("Data Load: 1500", b._weaponStatusLabels[0].text);
		Assert.Equal("Attack Power: 1000", b._weaponStatusLabels[2].text);
		Assert.Equal("Recharge Time: 1.11s", b._weaponStatusLabels[4].text);
		Assert.Equal("Weapon Type: Projectile", b._weaponStatusLabels[7].text);
		playerParameter._wAddBasePow = 500f;
		Game.run("click builder refreshRightUnderStatusAssembleWep", "frames 31");
		Assert.Equal("Attack Power: 1500[00ccff] ( 500 )", b._weaponStatusLabels[2].text);
		// Consumption rising from 100 to 150 shows red although its difference is positive, so the
		// colour does not follow the sign alone.
		Assert.Equal("Attack Energy Consumption: 150[ff0000] ( 50 )", b._weaponStatusLabels[17].text);
		// Bars scale a value against 2000 over a width of 220: 1500 / 2000 × 220 = 165.
		Assert.Equal(Mathf.RoundToInt(1500f / 2000f * 220f), b._weaponStatusBars[2].width);
		// a power coefficient that the parts do not change leaves the shot size as it was
		playerParameter._wPowCoe = 1f;
		Game.run("click builder refreshRightUnderStatusAssembleWep", "frames 31");
		Assert.EndsWith("[00ccff] ( 0.00 )", b._weaponStatusLabels[10].text);
		Game.noExceptions();
	}

	[Fact]
	public void keysOpenTheBuildersPanelsAndEffects () {
		machineBuilderUI b = builder();
		// H toggles the help panel and freezes building; Z slides the top column fully in within
		// 1.5 s; Tab hides the UI and sets _underHelpNum to 1, which builder resets.
		Game.run("key H down", "frames 1", "key H up");
		Assert.True(b._helpPanel.activeSelf && commonVariables._fleezeBuilding);
		Game.run("key H down", "frames 1", "key H up");
		Assert.False(b._helpPanel.activeSelf);

		Game.run("key Z down", "frames 1", "key Z up", "seconds 1.5");
		Assert.Equal(1f, b._topColumn.factor);

		Game.run("key Tab down", "frames 1", "key Tab up");
		Assert.False(b._vanishUI.activeSelf);
		Assert.Equal(1, machineBuilderUI._underHelpNum);
		// B and N open panels that exclude each other: N shows the camera settings and hides the
		// condition panel.
		Game.run("key B down", "frames 1", "key B up");
		Assert.True(b._currentConditionObj.activeSelf);
		Game.run("key N down", "frames 1", "key N up");
		Assert.True(b._cameraSettingPanel.activeSelf && !b._currentConditionObj.activeSelf);
		// F and G pressed in the same frame explode the mesh once and emit 280 particles in all,
		// since particleCount only adds.
		Game.run("key F down", "key G down", "frames 1", "key F up", "key G up");
		Assert.Equal(1, b._exploder.explodeCount);
		Assert.Equal(280, b._particleEffect01.particleCount);
		// After three seconds the hint below hides; Tab again brings back both the UI and the
		// hint.
		Game.run("seconds 3");
		Assert.False(b._underHelpLabel.gameObject.activeSelf);
		Game.run("key Tab down", "frames 1", "key Tab up");
		Assert.True(b._vanishUI.activeSelf && b._underHelpLabel.gameObject.activeSelf);

		// Period opens the debug box, quoting the main parts code in its label and copying the
		// same text into its input.
		Game.run("key Period down", "frames 1", "key Period up");
		Assert.True(b._dbgPartsCode.activeSelf);
		Assert.Contains("\"" + playerParameter._partsCodeMain + "\"", b._dbgPartsCodeLabel.text);
		Assert.Equal(b._dbgPartsCodeLabel.text, b._dbgPartsCodeInput.value);
		Game.noExceptions();
	}

	[Fact]
	public void posesAreCheckedSetAndSavedIntoThePartsCode () {
		machineBuilderUI b = builder();
		// setPose05 sets the animator's pose to 5 with layer 7 at full weight within 0.8 s;
		// savePose then writes 05 as the last two digits of the main code.
		Game.run("click builder setPose05", "seconds 0.8");
		Assert.Equal(5, b._myAnim.GetInteger("pose"));
		Assert.Equal(1f, b._myAnim.GetLayerWeight(7));
		Game.run("click builder savePose");
		Assert.Equal("0001000200030004EDAL0105", playerParameter._partsCodeMain);
		// Saving pose 7 changes the ending to 0107; previewing pose 2 and then getCurrentPose
		// returns the animator to the saved 7.
		Game.run("seconds 1", "click builder setPose07", "seconds 1.4", "click builder savePose");
		Assert.Equal("0001000200030004EDAL0107", b._machineDesign._buildMachine._partsCode);
		Game.run("seconds 1", "click builder chkPose02", "seconds 1.4", "click builder getCurrentPose", "seconds 0.8");
		Assert.Equal(7, b._myAnim.GetInteger("pose"));

		// animationCheckOr turns on both _animOr and _animBst with markers 4 and 0 shown;
		// animationCheckNone clears both.
		Game.run("click builder animationCheckOr");
		Assert.True(b._status._animOr && b._status._animBst);
		Assert.True(b._currentAnimEnabledMarker[4].activeSelf && b._currentAnimEnabledMarker[0].activeSelf);
		Game.run("click builder animationCheckNone");
		Assert.False(b._status._animOr || b._status._animBst);
		Game.noExceptions();
	}

	[Fact]
	public void cameraSettingsCycle () {
		machineBuilderUI b = builder();
		Assert.Equal("Default", b._camSettingBgLabel.text);
		// Each click steps a setting on by one: the background goes from Default to Dark with a
		// red of 15/255, copied into the fog colour.
		Game.run("click builder camSettingBgCol");
		Assert.Equal("Dark", b._camSettingBgLabel.text);
		Assert.Equal(15f / 255f, b._mainCam.backgroundColor.r, 3);
		Assert.Equal(b._mainCam.backgroundColor.r, RenderSettings.fogColor.r, 3);
		// The first depth-of-field step is Low, which enables the effect with a far blur radius of
		// 8; the distance click then sets the focus plane to 4.3.
		Game.run("click builder camSettingDofMode");
		Assert.Equal("Low", b._camSettingDofModeLabel.text);
		Assert.True(b._dof.enabled);
		Assert.Equal(8f, b._dof.focus.farBlurRadius);
		Game.run("click builder camSettingDofDist");
		Assert.Equal(4.3f, b._dof.focus.focusPlane, 3);
		Game.run("click builder camSettingLightPos");
		Assert.Equal("Pos 2", b._camSettingLightLabel.text);
		Assert.Equal(16f, b._mainLight.range);
		Game.run("click builder showHelpBox03");
		Assert.Equal("Change unit name.", b._helpLabel.text);
		Assert.True(b._helpBox.activeSelf);
		Game.run("click builder hideHelpBox");
		Assert.False(b._helpBox.activeSelf);
		Game.noExceptions();
	}

	[Fact]
	public void namesMainAndSubAndTheWayBackToTheMenu () {
		machineBuilderUI b = builder();
		// The rename box opens on the current name; submitting stores the typed name in
		// playerParameter, shows it and plays the se00 sound.
		Game.run("click builder showRenameBox");
		Assert.True(b._machineNameInput.activeSelf);
		Assert.Equal("STARTER", b._machineNameInputSc.value);
		b._machineNameInputLabel.text = "IRIS";
		Game.run("click builder submitNewName", "frames 1");
		Assert.Equal("IRIS", playerParameter._machineNameMain);
		Assert.Equal("IRIS", b._machineName.text);
		Assert.Equal("se00", SoundManager.Instance._se.clip.name);

		// a renamed weapon is saved with its design
		Game.run("click builder currentlyWeaponDesignL", "click builder showRenameBoxWep");
		// A new weapon's box opens on "new weapon"; the code set on the next line is what submit
		// saves for the left weapon.
		Assert.Equal("new weapon", b._wepNameInputSc.value);
		b._machineDesign._buildWepL._partsCode = "30013002";
		b._wepNameInputLabel.text = "LANCE";
		Game.run("click builder submitNewNameWep");
		Assert.Equal("LANCE", playerParameter._wName);
		Assert.Equal("30013002", playerParameter._wepLCodeMain);

		// Switching to the sub machine loads its parts code and icon; its name label follows a
		// frame later, and three seconds clear the freeze and repaint mode.
		Game.run("click builder backMain", "click builder switchMainSub", "frames 2");
		Assert.False(commonVariables._asmCurrentBuildingIsMain);
		Assert.Equal(playerParameter._partsCodeSub, b._machineDesign._buildMachine._partsCode);
		Assert.True(b._mainSubIcons[1].activeSelf && !b._mainSubIcons[0].activeSelf);
		Game.run("frames 1");
		Assert.Equal("STARTER SUB", b._machineName.text);
		Game.run("seconds 3");
		Assert.Equal(0, commonVariables._fleezeControl);
		Assert.False(commonVariables._alwaysRepaintMode);

		// Leaving for the main menu writes the names and codes to PlayerPrefs and loads the
		// mainMenu scene.
		Game.run("click builder moveMainmenu", "frames 3");
		Assert.Equal("30013002", PlayerPrefs.GetString("wepLCodeMain", ""));
		Assert.Equal("IRIS", PlayerPrefs.GetString("machineNameMain", ""));
		Assert.Equal("mainMenu", Host.sceneName);

		// back in the builder it starts on the main machine
		Game.run("click menu garageMvDesign", "frames 3");
		Assert.True(commonVariables._asmCurrentBuildingIsMain);
		Assert.Equal(playerParameter._partsCodeMain, Game.get<machineDesign>("machine")._buildMachine._partsCode);
		Game.noExceptions();
	}
}
