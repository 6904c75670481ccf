/*
 * Drives machines through the game's command layer and checks their physics and race state. Each
 * test starts a race through Game.race or Game.duel, feeds key, button and time commands through
 * Game.run, and then reads Rigidbody values and the static fields of commonVariables,
 * playerParameter and the machine components. Because those fields are static and shared by all
 * tests, each test sets the values it depends on before acting. Most tests end with
 * Game.noExceptions, which fails if the host recorded any exception during the run.
 */
using UnityEngine;
using Xunit;

public class DrivingTests
{
	/// <summary>
	/// Starts an offline race on course 1 with one player and three laps. It then runs frames for
	/// up to ten seconds until race status 2 is reached, failing the test otherwise, and returns
	/// the local player's machine.
	/// </summary>
	static GameObject soloRace () {
		Game.race(1, 1, 3);
		Assert.True(Game.until(2, 10f));
		return commonVariables._myPlayer;
	}

	[Fact]
	public void playerAcceleratesSteersAndBrakesFromInput () {
		// Zeroing _acvMaxSpeed first means the equality with _currentVelocity below can only hold
		// if the run itself wrote the value.
		playerParameter._acvMaxSpeed = 0f;
		Rigidbody r = soloRace().GetComponent<Rigidbody>();
		Game.run("seconds 1");
		float v = r.velocity.magnitude;
		// One second with no key held must already pass 20 units per second, so the machine
		// accelerates without any input.
		Assert.True(v > 20f);
		Assert.Equal(commonVariables._currentVelocity, playerParameter._acvMaxSpeed, 2);

		// the path bends toward the steering side, and the spin settles once released
		Vector3 before = r.velocity;
		// A positive yaw rate after pressing D means D turns to the right, since Unity's y axis
		// points up.
		Game.run("key D down", "seconds 0.3");
		Assert.True(r.angularVelocity.y > 0f);
		Game.run("key D up", "seconds 1");
		// The world x of the velocity is compared with the sample taken before steering. This
		// shows the direction of travel turned, not only the body.
		Assert.True(r.velocity.x > before.x + 5f);
		// One second after D is released, the yaw rate must be back within ±0.05, so the spin is
		// damped rather than left to coast.
		Assert.InRange(r.angularVelocity.y, -0.05f, 0.05f);
		// A tap on A is checked right after its release and must give a negative yaw rate, the
		// opposite of D.
		Game.run("key A down", "seconds 0.3", "key A up");
		Assert.True(r.angularVelocity.y < 0f);

		Game.run("seconds 1");
		v = r.velocity.magnitude;
		// Half a second of S must take more than 5 off the speed sampled after a second of free
		// running.
		Game.run("key S down", "seconds 0.5", "key S up");
		Assert.True(r.velocity.magnitude < v - 5f);
		Game.noExceptions();
	}

	[Fact]
	public void boostsSpendEnergyThatComesBack () {
		// W is the boost input: it sets _enabledBst and spends energy. Energy is expected to fall
		// below 300 while W is held.
		GameObject me = soloRace();
		Rigidbody r = me.GetComponent<Rigidbody>();
		Game.run("seconds 1");
		float v = r.velocity.magnitude;
		Game.run("key W down", "seconds 1");
		Assert.True(commonVariables._enabledBst);
		Assert.True(playerParameter._currentEnergy < 300f);
		Assert.True(r.velocity.magnitude > v + 10f);
		Game.run("key W up", "seconds 1");
		// Energy is sampled one second after W is released. One more second must add over 50, so
		// energy refills while not boosting.
		float e = playerParameter._currentEnergy;
		Game.run("seconds 1");
		Assert.True(playerParameter._currentEnergy > e + 50f);

		// side boost to the right
		Game.run("seconds 3");
		// Three extra seconds let energy refill before it is sampled for the side boost.
		e = playerParameter._currentEnergy;
		// InverseTransformDirection puts velocity in the machine's own axes, so x is sideways
		// speed whatever the heading.
		Vector3 side = me.transform.InverseTransformDirection(r.velocity);
		// The sideBoost button is held for only three frames while D is down. The gain must appear
		// on the right, the D side.
		Game.run("key D down", "button sideBoost(button) down", "frames 3", "button sideBoost(button) up", "key D up");
		Assert.True(me.transform.InverseTransformDirection(r.velocity).x > side.x + 5f);
		Assert.True(playerParameter._currentEnergy < e);
		Game.noExceptions();
	}

	[Fact]
	public void overrideFromAFullGaugeAndAboutFace () {
		GameObject me = soloRace();
		// The gauge is set to 100 before pressing override. The press sets only _preOverride at
		// first, and _enabledOverride is checked 1.3 seconds later.
		playerParameter._currentOrGage = 100f;
		Game.run("button override down", "frames 1", "button override up");
		Assert.True(commonVariables._preOverride);
		Game.run("seconds 1.3");
		Assert.True(commonVariables._enabledOverride);
		float e = playerParameter._currentEnergy;
		Game.run("key W down", "seconds 1", "key W up");
		Assert.True(commonVariables._enabledBst);
		// While override is active, a second of boosting must not lower energy.
		Assert.True(playerParameter._currentEnergy >= e);
		// After eight more seconds override has ended and the gauge has drained to between 0 and
		// 2.
		Game.run("seconds 8");
		Assert.False(commonVariables._enabledOverride);
		Assert.InRange(playerParameter._currentOrGage, 0f, 2f);

		// One backDrive press plus 1.5 seconds turns the machine around and shows _backCam. A
		// second press turns it back.
		Game.run("button backDrive down", "frames 1", "button backDrive up", "seconds 1.5");
		Assert.True(commonVariables._isTurned);
		Assert.True(me.GetComponent<movingPlayer>()._backCam.activeSelf);
		Game.run("button backDrive down", "frames 1", "button backDrive up", "seconds 1.5");
		Assert.False(commonVariables._isTurned);
		Game.noExceptions();
	}

	[Fact]
	public void cpuFollowsTheCoursePointsAndIsPutBackWhenLost () {
		// This race uses course 1, two players, three laps, mode 1 and level 2. S is held so the
		// player stays put while the CPU drives.
		Game.race(1, 2, 3, 1, 2);
		Game.run("key S down");
		Assert.True(Game.until(2, 10f));
		// After twelve seconds the CPU has passed at least three course points. Its squared
		// distance from the origin must lie between 62500 and 122500, a radius of 250 to 350, with
		// no square root taken.
		Game.run("seconds 12");
		GameObject cpu = commonVariables._otherPlayers[1];
		Assert.True(cpu.GetComponent<chkPointReceiver>()._currentPos >= 3);
		Vector3 p = cpu.transform.position;
		Assert.InRange(p.x * p.x + p.z * p.z, 250f * 250f, 350f * 350f);

		autoCruise ac = cpu.GetComponent<autoCruise>();
		// Moving the CPU to (3000, 3, 3000) leaves it lost. One frame later autoCruise must have
		// put it 10 units above _lastTarget with zero velocity.
		cpu.transform.position = new Vector3(3000f, 3f, 3000f);
		Game.run("frames 1");
		Assert.Equal(ac._lastTarget.position + new Vector3(0f, 10f, 0f), cpu.transform.position);
		Assert.Equal(Vector3.zero, cpu.GetComponent<Rigidbody>().velocity);
		// and levels out at the height machines race at
		Game.run("seconds 4");
		Assert.InRange(cpu.transform.position.y, 2f, 4f);
		// A forward.y of 0 to two decimals means the nose is level, not pitched.
		Assert.Equal(0f, cpu.transform.forward.y, 2);

		// the player asks to be put back with "return"
		vanishHex._forceHexEffect = false;
		Game.run("button return down", "frames 1", "button return up");
		Assert.True(vanishHex._forceHexEffect);
		// The player is put back the same way as the CPU, 10 units above its own autoCruise
		// _lastTarget.
		Assert.Equal(commonVariables._myPlayer.GetComponent<autoCruise>()._lastTarget.position.y + 10f, commonVariables._myPlayer.transform.position.y, 2);
		Game.run("key S up");
		Game.noExceptions();
	}

	[Fact]
	public void aMovingCpuOverTheDecelerationAreaSideBoostsBackToTheCourse () {
		// duel(150) holds the player at (300, 3, 0) and the CPU 150 ahead of it. The CPU is then
		// placed at (259.8, 3, 150) with full energy as a point where neither the ground-out hit
		// nor the side boost occurs.
		GameObject[] m = Game.duel(150f);
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		Rigidbody r = m[1].GetComponent<Rigidbody>();
		Game.hold(m[1], new Vector3(259.8f, 3f, 150f));
		cpu._currentEnergy = cpu._maxEnergy;
		Game.run("frames 2");
		Assert.False(m[1].GetComponent<attitudeControl>().gndOutHit);
		Assert.False(cpu._enabledSbst);
		// the inner area lies on the left (to the right is back), the outer one on the right
		foreach (float x in new[] { 228f, 372f }) {
			// Each probe point is held and then released with a z velocity of 60, since the
			// behaviour under test is that of a moving CPU.
			Game.hold(m[1], new Vector3(x, 3f, 60f));
			r.isKinematic = false;
			r.velocity = new Vector3(0f, 0f, 60f);
			cpu._currentEnergy = cpu._maxEnergy;
			Game.run("frames 2");
			Assert.True(m[1].GetComponent<attitudeControl>().gndOutHit);
			Assert.True(cpu._enabledSbst);
			// _sbstLR is 1 for the probe at 228 and -1 for the one at 372, with x = 300 splitting
			// the two cases.
			Assert.Equal(x < 300f ? 1f : -1f, cpu._sbstLR);
			Game.run("frames 10");
			Assert.True(cpu._currentEnergy < cpu._maxEnergy);
			// After ten frames the CPU must have spent energy and moved more than one unit toward
			// x = 300.
			Assert.True(x < 300f ? m[1].transform.position.x > x + 1f : m[1].transform.position.x < x - 1f);
			// A second passes between probes before the next hold.
			Game.run("seconds 1");
		}
		Game.noExceptions();
	}

	[Fact]
	public void aCpuThatSavesSpeedBehindACloseTargetBoostsAgainOnceItIsFar () {
		// duel(-100) puts the CPU 100 behind the player, so the player is a close target ahead of
		// it. _pAiCharacter is set to 4 before the run.
		GameObject[] m = Game.duel(-100f);
		autoCruise ac = m[1].GetComponent<autoCruise>();
		ac._pAiCharacter = 4;
		// _savingSpdLevel is non-public, so it is read through reflection on each check.
		System.Reflection.FieldInfo saving = typeof(autoCruise).GetField("_savingSpdLevel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Game.run("seconds 1");
		// One second behind the close target gives saving level 1.
		Assert.Equal(1, saving.GetValue(ac));
		// still locked, out of the saving distance
		Game.hold(m[0], new Vector3(300f, 3f, 250f));
		Game.run("seconds 1");
		// Moving the player to z 250 keeps it as _lockTarget but takes it out of saving distance,
		// so the level returns to 0 within a second.
		Assert.True(m[1].GetComponent<machineStatus>()._lockTarget == m[0]);
		Assert.Equal(0, saving.GetValue(ac));
		Game.noExceptions();
	}

	[Fact]
	public void machineValuesAreBackedUpForMainAndSub () {
		// Index 16 of both the main and the sub backup arrays must hold playerParameter._thrust,
		// and the machine starts at full health.
		machineStatus s = soloRace().GetComponent<machineStatus>();
		Assert.Equal(playerParameter._thrust, s._rsParamBackupMain[16]);
		Assert.Equal(playerParameter._thrust, s._rsParamBackupSub[16]);
		Assert.Equal(s._maxHealth, s._currentHealth);
		s._thrust = 1f;
		s._lockonRange = 1f;
		// _thrust and _lockonRange are overwritten before getBackupStatus(true), which must
		// restore both to playerParameter's values.
		s.getBackupStatus(true);
		Assert.Equal(playerParameter._thrust, s._thrust);
		Assert.Equal(playerParameter._lockonRange, s._lockonRange);
	}
}
