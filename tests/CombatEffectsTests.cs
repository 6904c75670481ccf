/*
 * Spawns shots and blasts from Resources beside a running duel and checks what they do to the
 * machines: hitting the ground, slowing, damage by distance, homing and the target status panel.
 * spawn instantiates a prefab at a position, and each test then sets the component's fields
 * directly before letting frames run.
 */
using UnityEngine;
using Xunit;

public class CombatEffectsTests
{
	/// <summary>
	/// The as cast gives null when the loaded object is not a GameObject, so a wrong path fails at
	/// the GetComponent that follows.
	/// </summary>
	static GameObject spawn (string path, Vector3 pos) {
		return Object.Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
	}

	[Fact]
	public void aShotVanishesOnTheGroundAndItsBlastSlowsMachines () {
		GameObject[] m = Game.duel(60f, 6);
		GameObject shot = spawn("models/bullets/bullet02", new Vector3(300f, 0f, 30f));
		shot.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		bulletSystem b = shot.GetComponent<bulletSystem>();
		// Pointed straight down from ground height with a downward speed of 50, the shot is gone
		// within 0.2 s and leaves a bombEffect of radius 10 whose mesh has exploded once.
		b._startVec = new Vector3(0f, -50f, 0f);
		b._deathTime = 3f;
		b.initBullet();
		m[1].GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 100f);
		Game.run("seconds 0.2");
		Assert.True(shot == null);
		GameObject blast = GameObject.Find("bombEffect(Clone)");
		Assert.NotNull(blast);
		bombSystem bs = blast.GetComponent<bombSystem>();
		Assert.Equal(10f, bs._bombRadius);
		Assert.Equal(1, bs._meshExp.explodeCount);

		// a wider blast slows both machines once, by its force
		m[0].GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 100f);
		bs = spawn("effects/bomb", new Vector3(300f, 3f, 30f)).GetComponent<bombSystem>();
		bs._bombForce = 0.5f;
		bs._bombRadius = 40f;
		// Force 0.5 halves the speed, 100 to 50, and ten frames later it is still 50, so a blast
		// slows each machine only once.
		Game.run("frames 10");
		Assert.Equal(50f, m[0].GetComponent<Rigidbody>().velocity.z, 2);
		Assert.Equal(50f, m[1].GetComponent<Rigidbody>().velocity.z, 2);

		// in a six-machine race a blast that catches the last CPU and another slows both
		Rigidbody last = commonVariables._otherPlayers[5].GetComponent<Rigidbody>();
		// The last CPU is held 3 units from the blast centre, inside its radius of 10.
		Game.hold(last.gameObject, new Vector3(306f, 3f, 60f));
		m[1].GetComponent<Rigidbody>().velocity = last.velocity = new Vector3(0f, 0f, 100f);
		bs = spawn("effects/bomb", new Vector3(303f, 3f, 60f)).GetComponent<bombSystem>();
		bs._bombForce = 0.5f;
		bs._bombRadius = 10f;
		Game.run("frames 10");
		Assert.Equal(50f, m[1].GetComponent<Rigidbody>().velocity.z, 2);
		Assert.Equal(50f, last.velocity.z, 2);

		// a blast that moves no machine still explodes its mesh
		bs = spawn("effects/bomb", new Vector3(300f, 3f, 30f)).GetComponent<bombSystem>();
		bs._useAddForce = false;
		Game.run("frames 5");
		Assert.Equal(1, bs._meshExp.explodeCount);

		// a homing shot turns toward its target a little each step
		Game.hold(m[1], new Vector3(400f, 3f, 150f));
		shot = spawn("models/bullets/bullet01", new Vector3(300f, 3f, 10f));
		b = shot.GetComponent<bulletSystem>();
		b._wepHomingable = true;
		b._targetObj = m[1];
		b._startVec = new Vector3(0f, 0f, 100f);
		b._deathTime = 3f;
		b.initBullet();
		Game.run("frames 1");
		Assert.InRange(shot.transform.forward.x, 0.002f, 0.035f);
		Game.noExceptions();
	}

	[Fact]
	public void aBlastHurtsLessFartherAway () {
		GameObject[] m = Game.duel(40f);
		nonHitBombSystem n = spawn("models/bullets/assist_cannon", new Vector3(300f, 3f, 80f)).GetComponent<nonHitBombSystem>();
		// A blast of 6000 costs the CPU 3000, half its power, at this spot; six seconds later the
		// object is destroyed.
		n._pow = 6000f;
		n._isMine = true;
		n._explode = true;
		Game.run("frames 3");
		machineStatus cpu = m[1].GetComponent<machineStatus>();
		Assert.Equal(cpu._maxHealth - 3000, cpu._currentHealth);
		Assert.True(commonVariables._uiHit);
		Assert.True(n._mainBomb.activeSelf);
		Game.run("seconds 6");
		Assert.True(n == null);

		// one below zero (off the course, where the ground lies lower) falls upward and explodes at zero
		n = spawn("models/bullets/assist_cannon", new Vector3(2000f, -5f, 0f)).GetComponent<nonHitBombSystem>();
		Game.run("frames 5");
		Assert.False(n._mainBomb.activeSelf);
		Game.run("seconds 3");
		Assert.True(n._mainBomb.activeSelf);
		Assert.True(n.transform.position.y >= 0f);
		Game.noExceptions();
	}

	[Fact]
	public void theLockedTargetsStatusShows () {
		GameObject[] m = Game.duel(150f);
		// 5000 left gives a fill of 0.25, the ratio for a 20000 shield; holding the CPU at z 450
		// hides the panel again.
		m[1].GetComponent<machineStatus>()._currentHealth = 5000;
		Game.run("seconds 0.6");
		GameObject panel = Game.find("moreInfo");
		Assert.True(panel.activeSelf);
		moreInfomationAstUI ui = panel.GetComponent<moreInfomationAstUI>();
		Assert.Equal(0.25f, ui._shield.fillAmount, 2);
		Game.hold(m[1], new Vector3(300f, 3f, 450f));
		Game.run("seconds 0.6");
		Assert.False(panel.activeSelf);
		Game.noExceptions();
	}
}
