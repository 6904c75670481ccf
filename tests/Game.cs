// Test helper: runs the example's commands and looks into the scene, as the example does.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>
	/// Host output goes to the console only when GAME_LOG is set. Otherwise it is discarded.
	/// </summary>
	static Game () {
		Host.log = System.Environment.GetEnvironmentVariable("GAME_LOG") != null ? System.Console.Out : TextWriter.Null;
	}

	public static void run (params string[] lines) {
		foreach (string l in lines) Commands.run(l);
	}

	public static T get<T> (string obj) where T : class {
		return Commands.find(obj).GetComponent<T>();
	}

	public static GameObject find (string obj) {
		return Commands.find(obj);
	}

	// an offline race on a course, with the first commit's menus' choices (the CPU class level)
	public static void race (int course, int players, int laps, int mode = 1, int level = 1) {
		// Everything a test may leave in static state is reset here, so each race starts the same
		// way.
		Host.exceptions.Clear();
		Host.releaseInput();
		Time.timeScale = 1f;
		PlayerPrefs.DeleteAll();
		PhotonNetwork.offlineMode = true;
		commonVariables._isOnline = false;
		commonVariables._raceMode = mode;
		commonVariables._maxRaceCount = 1;
		commonVariables._raceCurrentProgress = 0;
		commonVariables._singleSelectLv = level;
		commonVariables._currentCourseNumber = course;
		commonVariables._currentRacingPlayerNumbers = players;
		commonVariables._maxLap = laps;
		commonVariables._showRacingTutorial = false;
		config._keepSecret = true;
		commonVariables._fleezeControl = 0;
		commonVariables._buildRefreshing = 0;
		run("scene raceC0" + course);
	}

	// runs until the race status reaches the given value (at most the given seconds)
	public static bool until (int status, float seconds) {
		// Status is checked before each frame, so a status already reached returns at once. Time
		// counts simulated frames, not wall-clock time.
		for (float t = 0f; t < seconds; t += Host.frameTime) {
			if (commonVariables._cv_raceStatus == status) return true;
			Host.frame();
		}
		// Catches the status being reached on the very last frame.
		return commonVariables._cv_raceStatus == status;
	}

	// the player and a CPU held still on the course, the CPU 'gap' ahead of the player
	public static GameObject[] duel (float gap, int players = 2) {
		race(1, players, 3);
		run("key S down");
		Assert.True(until(2, 10f));
		GameObject me = commonVariables._myPlayer, cpu = commonVariables._otherPlayers[1];
		hold(me, new Vector3(300f, 3f, 0f));
		hold(cpu, new Vector3(300f, 3f, gap));
		return new[] { me, cpu };
	}

	public static void hold (GameObject g, Vector3 pos) {
		Rigidbody r = g.GetComponent<Rigidbody>();
		// The body stays kinematic until a caller clears isKinematic. An identity rotation faces
		// +z.
		r.isKinematic = true;
		r.velocity = Vector3.zero;
		r.angularVelocity = Vector3.zero;
		g.transform.position = pos;
		g.transform.rotation = Quaternion.identity;
	}

	public static void noExceptions () {
		Assert.Empty(Host.exceptions);
	}
}
