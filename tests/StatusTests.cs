/*
 * Runs a one-on-one duel through scripted frames, seconds and button presses and checks the player
 * machine's status handling. It covers the break at zero health with its slow motion, voice,
 * counter and achievement, the override gauge rate with and without an error timer, and reverse
 * shifting between main and sub machine. Several values are statics shared across tests, so tests
 * record starting values or reset flags themselves.
 */
using UnityEngine;
using Xunit;

public class StatusTests
{
	[Fact]
	public void thePlayerBreaksAtZeroShieldAndComesBackAfterSixSeconds () {
		GameObject[] m = Game.duel(150f);
		machineStatus me = m[0].GetComponent<machineStatus>();
		// Clearing it first means the check below only passes if the break itself unlocks the
		// achievement.
		SteamAchievements.ClearAchievement("ACHIEVEMENT_13");
		// The counter is static, so the test compares against its value before the break rather
		// than a fixed number.
		int breaks = playerParameter._acvBreakCount;
		me._currentHealth = 0;
		Game.run("frames 1");
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Equal("voice0_09", SoundManager.Instance._voice.clip.name);
		Assert.Equal(breaks + 1, playerParameter._acvBreakCount);
		bool got;
		Assert.True(SteamAchievements.GetAchievement("ACHIEVEMENT_13", out got) && got);
		Game.run("seconds 1.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, me._currentHealth);
		// Reset here so the later assert shows the flag is set during recovery and is not left
		// over from earlier.
		vanishHex._forceHexEffect = false;
		Game.run("seconds 6");
		Assert.Equal(me._maxHealth, me._currentHealth);
		Assert.True(vanishHex._forceHexEffect);
		Assert.Equal("voice0_10", SoundManager.Instance._voice.clip.name);
		Game.noExceptions();
	}

	[Fact]
	public void theOverrideGaugeFillsAndFallsUnderAnError () {
		GameObject[] m = Game.duel(150f);
		playerParameter._currentOrGage = 50f;
		Game.run("seconds 2");
		// From 50, two seconds should add about 3.3, roughly 1.65 per second; the next two seconds
		// under the error timer should lose about 1.6.
		Assert.InRange(playerParameter._currentOrGage, 53.2f, 53.4f);
		m[0].GetComponent<statusManagement>()._errOrTimer = 5f;
		Game.run("seconds 2");
		Assert.InRange(playerParameter._currentOrGage, 51.6f, 51.8f);
		Game.noExceptions();
	}

	[Fact]
	public void reverseShiftSwapsToTheSubMachine () {
		GameObject[] m = Game.duel(150f);
		commonVariables._useReverseshift = true;
		machineStatus me = m[0].GetComponent<machineStatus>();
		statusManagement sm = m[0].GetComponent<statusManagement>();
		me._rsParamBackupSub[16] = 300f;
		me._maxHealthSub = 10000;
		me._rsParamBackupSub[4] = 10000f;
		// Half health on the main machine is expected to become 5000, which is half of the sub
		// machine's 10000.
		me._currentHealth = me._maxHealth / 2;
		int explosions = sm._rsExploder.explodeCount;
		Game.run("button reverseShift down", "frames 1", "button reverseShift up");
		Assert.True(sm._isShifting);
		Assert.False(sm._currentFormIsMain);
		Assert.Equal(300f, me._thrust);
		Assert.Equal(10000, me._maxHealth);
		Assert.Equal(5000, me._currentHealth);
		Assert.Equal(playerParameter._partsCodeSub, sm._buildMachine._partsCode);
		Assert.Equal(playerParameter._colorSub, sm._buildData._colorCode);
		Assert.Equal(explosions + 1, sm._rsExploder.explodeCount);
		Assert.True(sm._wepL._currentEnergy < 5f);
		Assert.True(me._lockBst);
		Game.run("seconds 4.1");
		Assert.False(sm._isShifting);
		Assert.False(me._lockBst);
		Assert.True(sm._buildMachine._isComplete);

		// and back to the main machine
		Game.run("button reverseShift down", "frames 1", "button reverseShift up");
		Assert.True(sm._currentFormIsMain);
		Assert.Equal(playerParameter._thrust, me._thrust);
		Assert.Equal(playerParameter._partsCodeMain, sm._buildMachine._partsCode);
		// The flag is static, so it is switched off again for later tests.
		commonVariables._useReverseshift = false;
		Game.noExceptions();
	}
}
