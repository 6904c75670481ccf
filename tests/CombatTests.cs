/*
 * Runs duels and checks lock-on, player and CPU weapon fire, damage, energy absorption, blade
 * attacks and the HUD text. Helpers count shots by object name, hold the left mouse until one new
 * shot exists and reach a machine's weaponSystem through its child wepL or wepR. Machines are
 * moved with Game.hold and fields are set directly, so most asserts read values after a set number
 * of frames or seconds.
 */
using UnityEngine;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Scans every live object, so it counts shots of that name from any source.
	/// </summary>
	static int shots (string name) {
		int n = 0;
		foreach (GameObject g in Host.objects()) if (g.name == name) n++;
		return n;
	}

	// holds the left mouse button for one shot of the player's left weapon
	static void shoot () {
		// Waits at most 100 frames for the count to grow; if no shot appears the mouse is released
		// anyway and the caller's asserts fail instead.
		int n = shots("BLT_0ARTIST");
		Game.run("mouse 0 down");
		for (int i = 0; i < 100 && shots("BLT_0ARTIST") == n; i++) Game.run("frames 1");
		Game.run("mouse 0 up");
	}

	static weaponSystem weapon (GameObject g, bool left) {
		return g.transform.Find(left ? "wepL" : "wepR").GetComponent<weaponSystem>();
	}

	[Fact]
	public void lockOnTakesTargetsInRangeAndInFront () {
		GameObject[] m = Game.duel(150f, 3);
		// the nearest of two machines in front
		GameObject far = commonVariables._otherPlayers[2];
		// The farther machine must not take the lock; once it is moved to z −260 the CPU has no
		// target in front and the player as its target behind.
		Game.hold(far, new Vector3(420f, 3f, 250f));
		Game.run("seconds 0.6");
		Assert.True(commonVariables._lockTarget == m[1]);
		Game.hold(far, new Vector3(150f, 3f, -260f));
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		Assert.True(cpu._lockTarget == null);
		Assert.True(cpu._lockTargetBehind == m[0]);

		// 120 a second of processing speed, twice that under override
		float p = commonVariables._lockProgress;
		Game.run("seconds 0.1");
		// 0.1 s should add about 0.12, allowed 0.11 to 0.13; under override 0.23 to 0.25; a
		// further second caps progress at 1.
		Assert.InRange(commonVariables._lockProgress - p, 0.11f, 0.13f);
		commonVariables._enabledOverride = true;
		p = commonVariables._lockProgress;
		Game.run("seconds 0.1");
		Assert.InRange(commonVariables._lockProgress - p, 0.23f, 0.25f);
		commonVariables._enabledOverride = false;
		Game.run("seconds 1");
		Assert.Equal(1f, commonVariables._lockProgress);

		// out of range
		Game.hold(m[1], new Vector3(300f, 3f, 450f));
		// Losing the target also resets progress to 0.
		Game.run("seconds 0.3");
		Assert.True(commonVariables._lockTarget == null);
		Assert.Equal(0f, commonVariables._lockProgress);

		// a CPU locks the machine in front of it, faster at a higher level
		Game.hold(m[0], new Vector3(300f, 3f, 100f));
		Game.hold(m[1], new Vector3(300f, 3f, -150f));
		m[1].GetComponent<aiMaster>()._cpuLevel = 20f;
		Game.run("seconds 0.6");
		Assert.True(cpu._lockTarget == m[0]);
		p = cpu._lockProgress;
		Game.run("seconds 0.2");
		// At level 20 a CPU gains 0.34 to 0.38 in 0.2 s, about 1.8 a second against the player's
		// 1.2.
		Assert.InRange(cpu._lockProgress - p, 0.34f, 0.38f);
		Game.noExceptions();
	}

	[Fact]
	public void thePlayersShotHomesOnTheLockedTargetAndHitsIt () {
		GameObject[] m = Game.duel(150f);
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		weaponSystem wl = weapon(m[0], true);
		Game.run("seconds 1.5");
		Assert.Equal(1f, commonVariables._lockProgress);
		Assert.Equal("models/bullets/bullet01", wl._wepBulletName);
		// after the weapon's build the fire mouse sits on its top part's bone
		Assert.Equal("bone", wl._mouse[0].parent.name);
		Assert.Equal(wl._mouse[0].parent.position, wl._mouse[0].position);

		// The mouse is held until a shot appears, at most 60 frames; the shot homes on the CPU's
		// lockTarget child, not the machine root, and carries the weapon's 1000 power.
		Game.run("mouse 0 down");
		GameObject shot = null;
		for (int i = 0; i < 60 && shot == null; i++) {
			Game.run("frames 1");
			shot = GameObject.Find("BLT_0ARTIST");
		}
		Game.run("mouse 0 up", "frames 1");
		Assert.NotNull(shot);
		Assert.True(wl._currentHeat > 0f);
		Assert.True(m[0].GetComponent<battleSoundsController>()._wepLeft.isPlaying);
		bulletSystem b = shot.GetComponent<bulletSystem>();
		Assert.True(b._targetObj == m[1].transform.Find("lockTarget").gameObject);
		Assert.Equal(1000, b._wepPow);

		// Within 1.5 s the shot hits and is destroyed, taking exactly 1000 from the CPU.
		Game.run("seconds 1.5");
		Assert.True(shot == null);
		Assert.Equal(cpu._maxHealth - 1000, cpu._currentHealth);
		Assert.True(commonVariables._uiHit);
		Game.noExceptions();
	}

	[Fact]
	public void theHudFollowsAShotAnAssistAndAHit () {
		// Labels are found by name; after six seconds they show the ready state with nothing hit.
		Game.duel(150f);
		UILabel wep = Game.get<UILabel>("_wepLabel"), ast = Game.get<UILabel>("_astLabels0"), hit = Game.get<UILabel>("_hitLabel");
		Game.run("seconds 6");
		Assert.Equal("L ENERGY 100% HEAT 0%  R ENERGY 100% HEAT 0%", wep.text);
		Assert.Equal("CANNON 3/3 RELOAD 100%", ast.text);
		Assert.Equal(string.Empty, hit.text);

		shoot();
		Game.run("frames 1");
		// One shot takes the left energy from 100% to 67% and its heat to 100%.
		Assert.Equal("L ENERGY 67% HEAT 100%  R ENERGY 100% HEAT 0%", wep.text);
		Game.run("button assist1 down", "frames 1", "button assist1 up", "frames 1");
		Assert.StartsWith("CANNON 2/3 RELOAD ", ast.text);
		// The hit label is polled for up to 100 frames; it reads HIT and clears 1.1 s later along
		// with _uiHit.
		for (int i = 0; i < 100 && hit.text == string.Empty; i++) Game.run("frames 1");
		Assert.Equal("HIT ", hit.text);
		Game.run("seconds 1.1");
		Assert.Equal(string.Empty, hit.text);
		Assert.False(commonVariables._uiHit);
		Game.noExceptions();
	}

	[Fact]
	public void aShotWithADamageErrorDoublesTheNextDamageAndEnergyIsAbsorbed () {
		GameObject[] m = Game.duel(150f);
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		statusManagement sm = m[1].GetComponent<statusManagement>();
		// Auto cruise is off so the CPU stays in the line of fire. Both energy values fit a gain
		// of damage × 10 / 100: 1000 gives 100, and the doubled 2000 adds 200 for 300.
		m[1].GetComponent<autoCruise>()._enebledAutocruise = false;
		cpu._absorbEnergy = 10f;
		cpu._currentEnergy = 0f;
		Game.run("seconds 1.5");
		shoot();
		Game.run("seconds 1.5");
		Assert.Equal(cpu._maxHealth - 1000, cpu._currentHealth);
		Assert.Equal(0f, sm._errDamTimer);
		Assert.Equal(100f, cpu._currentEnergy, 1);

		// the next shot carries a damage error: the hit is doubled and the error stays a while
		m[0].GetComponent<machineStatus>()._errDam = 100;
		shoot();
		Game.run("seconds 1.5");
		// The second hit costs 2000, twice the first, making 3000 lost in total.
		Assert.Equal(cpu._maxHealth - 3000, cpu._currentHealth);
		Assert.True(sm._errDamTimer > 0f);
		Assert.Equal(300f, cpu._currentEnergy, 1);
		Game.noExceptions();
	}

	[Fact]
	public void theBulletFollowsThePowerAndTheSoundTheType () {
		GameObject[] m = Game.duel(150f);
		weaponSystem w = weapon(m[0], false);
		// startSetParam reapplies type and power: power 5000 as a trap picks the trap bullet and
		// clip 1 × 4 + 2 = 6, power 60000 as a blade the blade bullet and clip 2 × 4 + 1 = 9.
		w._wepPowBase = 5000f;
		w._wepType = 1;
		w.startSetParam();
		Game.run("frames 3");
		Assert.Equal("models/bullets/bullet03_trap", w._wepBulletName);
		battleSoundsController s = m[0].GetComponent<battleSoundsController>();
		Assert.Same(s._wepClips[1 * 4 + 2], s._wepRight.clip);
		w._wepType = 2;
		w._wepPowBase = 60000f;
		w.startSetParam();
		Game.run("frames 3");
		Assert.Equal("models/bullets/bullet02_blade", w._wepBulletName);
		Assert.Same(s._wepClips[2 * 4 + 1], s._wepRight.clip);
	}

	[Fact]
	public void aBladeAttackLocksTheWeaponsAndReturns () {
		GameObject[] m = Game.duel(60f);
		weaponSystem w = weapon(m[0], false);
		w._wepType = 2;
		w.startSetParam();
		machineStatus me = m[0].GetComponent<machineStatus>();
		// Holding the right mouse for 0.6 s starts the blade attack: both weapons lock, the
		// machine moves to layer 29 and bld is 1; releasing gives bld 2, and three seconds later
		// all is restored.
		Game.run("seconds 1.5", "mouse 1 down", "seconds 0.6");
		Assert.Equal(1, me._isBldAtk);
		Assert.True(me._lockLwep && me._lockRwep);
		Assert.Equal(29, m[0].layer);
		Assert.Equal(1, me._myAnim.myAnim.GetInteger("bld"));
		Game.run("mouse 1 up", "seconds 0.6");
		Assert.Equal(2, me._myAnim.myAnim.GetInteger("bld"));
		Game.run("seconds 3");
		Assert.Equal(0, me._isBldAtk);
		Assert.False(me._lockLwep || me._lockRwep);
		Assert.Equal(Prefabs.machineLayer, m[0].layer);
		Game.noExceptions();
	}

	[Fact]
	public void cpuWeaponsFireByTypeAndCpuShotsScaleWithLevel () {
		GameObject[] m = Game.duel(-150f);
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		// The lock-on script is disabled so it cannot overwrite the lock values set below.
		m[1].GetComponent<lockonSystem>().enabled = false;
		weaponSystem w = weapon(m[1], true);
		autoWeaponControl a = w.GetComponent<autoWeaponControl>();

		// lock-on weapon: a full lock inside the accuracy angle
		cpu._lockTarget = m[0];
		cpu._lockProgress = 1f;
		// A full lock fires at an angle of 0.1 but not at 0.5.
		cpu._lockonAngle = 0.1f;
		a._wepFireDelay = 0f;
		Game.run("frames 2");
		Assert.True(w._requetFire);
		cpu._lockonAngle = 0.5f;
		Game.run("frames 1");
		Assert.False(w._requetFire);
		// trap: a target behind while turned
		w._wepType = 1;
		w._wepLockonable = false;
		w._wepHomingable = false;
		cpu._lockTarget = null;
		cpu._lockTargetBehind = m[0];
		cpu._isTurned = true;
		Game.run("frames 1");
		Assert.True(w._requetFire);
		// blade: half a lock, near, with energy
		Game.hold(m[0], new Vector3(300f, 3f, -80f));
		w._wepType = 2;
		cpu._isTurned = false;
		cpu._lockTarget = m[0];
		cpu._lockProgress = 0.5f;
		cpu._currentEnergy = cpu._maxEnergy;
		Game.run("frames 1");
		Assert.True(w._requetFire);
		cpu._currentEnergy = cpu._maxEnergy * 0.5f;
		Game.run("frames 1");
		Assert.False(w._requetFire);

		// a CPU shot: power by level, capped at the weapon's
		w._wepType = 0;
		w._wepLockonable = true;
		// Level 11 gives 1000 + round(1000 × (1.1 − 1.5) × 0.5) = 1000 − 200 = 800 power.
		m[1].GetComponent<aiMaster>()._cpuLevel = 11f;
		cpu._lockProgress = 1f;
		w._requetFire = true;
		a.enabled = false;
		w._requetFire = false;
		Game.run("seconds 2");
		// Fired directly after two seconds; the CPU's shot is found by its own name and aimed at
		// the player.
		w.fireBullet(true);
		bulletSystem b = GameObject.Find("BLT_1CPU-01").GetComponent<bulletSystem>();
		Assert.Equal(1000 + Mathf.RoundToInt(1000 * (1.1f - 1.5f) * 0.5f), b._wepPow);
		Assert.True(b._targetObj == m[0]);
		Game.noExceptions();
	}
}
