/*
 * Drives the assist modules of a running duel through Game.run scripts and checks the static
 * counters in commonVariables, the spawned shells and the machines' health. Each test waits until
 * the assist is ready, presses its button through press and reads the result after a set number of
 * frames or seconds. The module helper reaches a slot's assistSystem as the child assist1 to
 * assist3, so a test can change its type or bullet before firing. Tests that switch a static flag
 * set it back themselves.
 */
using UnityEngine;
using Xunit;

public class AssistTests
{
	/// <summary>
	/// Holds the button for one frame: the host reports a button down only in the frame after the
	/// press, so this gives exactly one activation.
	/// </summary>
	static void press (int key) {
		Game.run("button assist" + key + " down", "frames 1", "button assist" + key + " up");
	}

	static assistSystem module (GameObject g, int key) {
		return g.transform.Find("assist" + key).GetComponent<assistSystem>();
	}

	/// <summary>
	/// The first press comes before the reload finishes, so the count stays 3; after six seconds
	/// the reload reads 100, the second press spends a shot (3 to 2), and one frame later reloading
	/// has restarted below 5.
	/// </summary>
	[Fact]
	public void theCannonFiresAfterItsReloadAndCountsDown () {
		GameObject[] m = Game.duel(150f);
		Assert.Equal(new[] { "CANNON", "AUTO DRIVE", "GRAVITY LASER" }, commonVariables._astNames);
		press(1);
		Assert.Equal(3, commonVariables._astRemanings[0]);
		Game.run("seconds 6");
		Assert.Equal(100, commonVariables._astReloading[0]);
		press(1);
		Assert.Equal(2, commonVariables._astRemanings[0]);
		Assert.NotNull(GameObject.Find("assist_cannon(Clone)"));
		Assert.Equal(1, module(m[0], 1)._anim.GetInteger("act"));
		Game.run("frames 1");
		Assert.True(commonVariables._astReloading[0] < 5);
		Game.noExceptions();
	}

	[Fact]
	public void theCannonShotLandsFarAheadAndNeverHomesOnItsShooter () {
		GameObject[] m = Game.duel(-600f);
		Game.run("seconds 6");
		press(1);
		nonHitBombSystem n = GameObject.Find("assist_cannon(Clone)").GetComponent<nonHitBombSystem>();
		for (int i = 0; i < 500 && !n._mainBomb.activeSelf; i++) Host.frame();
		Assert.True(n._mainBomb.activeSelf);
		Assert.True(n.transform.position.z > 200f);
		// Reads the private _target field by reflection, so renaming that field breaks this line
		// at run time, not at compile time.
		Assert.True(typeof(nonHitBombSystem).GetField("_target", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(n) as GameObject == m[1]);
		machineStatus me = m[0].GetComponent<machineStatus>();
		Assert.Equal(me._maxHealth, me._currentHealth);
		Game.noExceptions();
	}

	[Fact]
	public void theAssistsServeTheSubFormAfterAShift () {
		GameObject[] m = Game.duel(150f);
		commonVariables._useReverseshift = true;
		Game.run("button reverseShift down", "frames 1", "button reverseShift up", "seconds 4.1");
		commonVariables._useReverseshift = false;
		Assert.Equal(new[] { "CANNON", "AUTO DRIVE", "GRAVITY LASER" }, commonVariables._astNames);
		// In the sub form the counts come from _astRemainingSub (3, 1, 1), and a shot lowers both
		// that array and the shared _astRemanings.
		Assert.Equal(new[] { 3, 1, 1 }, m[0].GetComponent<machineStatus>()._astRemainingSub);
		Game.run("seconds 6");
		press(1);
		Assert.Equal(2, m[0].GetComponent<machineStatus>()._astRemainingSub[0]);
		Assert.Equal(2, commonVariables._astRemanings[0]);
		Assert.NotNull(GameObject.Find("assist_cannon(Clone)"));
		Game.noExceptions();
	}

	[Fact]
	public void autoDriveTakesTheWheelForItsTime () {
		GameObject[] m = Game.duel(150f);
		// With _val03 at 1, auto drive must hand control back within the 1.1 seconds the test
		// waits after the press.
		module(m[0], 2)._val03 = 1f;
		Game.run("seconds 5");
		press(2);
		Assert.False(m[0].GetComponent<movingPlayer>().enabled);
		Assert.True(m[0].GetComponent<autoCruise>()._enebledAutocruise);
		Assert.True(m[0].GetComponent<machineStatus>()._currentyAutoDrive);
		Assert.Equal(0, commonVariables._astRemanings[1]);
		Game.run("seconds 1.1");
		Assert.True(m[0].GetComponent<movingPlayer>().enabled);
		Assert.False(m[0].GetComponent<autoCruise>()._enebledAutocruise);
		Assert.Equal(0f, commonVariables._astAutoDriveRemaining);
		Game.noExceptions();
	}

	[Fact]
	public void selfDestructBlastsTheOtherMachinesNear () {
		GameObject[] m = Game.duel(40f);
		assistSystem a = module(m[0], 1);
		a._type = 2;
		a._bulletName = "assist_selfdestruct";
		// Kept before running, because the expected damage below is measured from the fire point.
		Vector3 at = a._fireMouse.transform.position;
		Game.run("seconds 6");
		press(1);
		Game.run("frames 3");
		// offline the blast reaches the other machines, not the player
		machineStatus me = m[0].GetComponent<machineStatus>(), cpu = m[1].GetComponent<machineStatus>();
		Assert.Equal(me._maxHealth, me._currentHealth);
		float d = Vector3.Distance(at, m[1].transform.position);
		// Damage falls linearly to zero at 80 units: at a distance of 40 the loss would be
		// round(6000 × (1 − 40 / 80)) = 3000.
		Assert.Equal(cpu._maxHealth - Mathf.RoundToInt(6000f * (1f - d / 80f)), cpu._currentHealth);
		Game.noExceptions();
	}

	[Fact]
	public void theGravityLaserHitsTheMachineInItsLineOnce () {
		GameObject[] m = Game.duel(150f);
		assistSystem a = module(m[0], 3);
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		// After the press: at 3.1 s only the charge shows and no damage is done, at 5.1 s the beam
		// is on, at 8.1 s exactly 10000 has been lost, and at 10.2 s the beam is off.
		Game.run("seconds 20");
		press(3);
		Assert.Equal(0, commonVariables._astRemanings[2]);
		Game.run("seconds 3.1");
		Assert.True(a._chargeEffects.activeSelf);
		Assert.Equal(cpu._maxHealth, cpu._currentHealth);
		Game.run("seconds 2");
		Assert.True(a._laserEffects.activeSelf);
		Game.run("seconds 3");
		Assert.Equal(cpu._maxHealth - 10000, cpu._currentHealth);
		Game.run("seconds 2.1");
		Assert.False(a._laserEffects.activeSelf);

		// a second shot hits it again
		m[0].GetComponent<machineStatus>()._astRemaining[2] = 1;
		// Full health and a refilled charge let the second shot's 10000 be checked on its own.
		cpu._currentHealth = cpu._maxHealth;
		Game.run("seconds 10");
		press(3);
		Game.run("seconds 8");
		Assert.Equal(cpu._maxHealth - 10000, cpu._currentHealth);
		Game.noExceptions();
	}

	[Fact]
	public void aCpuFiresItsCannonAtAMachineFarAhead () {
		// The CPU is held 520 units short of the third machine with auto cruise and boost off, and
		// must fire its cannon by itself within seven seconds.
		GameObject[] m = Game.duel(-150f, 3);
		Game.hold(commonVariables._otherPlayers[2], new Vector3(300f, 3f, 520f));
		Game.hold(m[1], new Vector3(300f, 3f, 0f));
		m[1].GetComponent<autoCruise>()._enebledAutocruise = false;
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		cpu._enabledBst = false;
		Game.run("seconds 7");
		Assert.Equal(2, cpu._astRemaining[0]);
		Assert.NotNull(GameObject.Find("assist_cannon(Clone)"));
		Game.noExceptions();
	}
}
