/*
 * Plays whole offline races and checks the race flow, rankings, grand prix points, time attack
 * records and the ranking server upload. Race status in commonVariables is read and at times
 * written directly. rankBy replaces the timing tables with chosen values so the ranking code runs
 * on known data. The time attack tests seed PlayerPrefs or a Kii bucket before racing and read
 * them back afterwards.
 */
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;

public class RaceTests
{
	// the player holds the brake until the auto drive assist has reloaded, then lets it drive
	static void autoDrive () {
		// Holding S through the start and then 5.2 seconds more lets assist2 reload before it is
		// pressed for one frame.
		Game.run("key S down");
		Assert.True(Game.until(2, 10f));
		Game.run("seconds 5.2", "key S up", "button assist2 down", "frames 1", "button assist2 up");
	}

	[Fact]
	public void quickRaceGoesFromLoadingToThePodium () {
		// This race uses course 1, three players, one lap, mode 1 and level 2.
		Game.race(1, 3, 1, 1, 2);
		List<int> seen = new List<int> { commonVariables._cv_raceStatus };
		Game.run("key S down");
		for (int i = 0; i < 600 && commonVariables._cv_raceStatus < 2; i++) {
			Host.frame();
			// Only changes of status are recorded, so the list shows every status passed through
			// in order, with none skipped or repeated.
			if (seen[seen.Count - 1] != commonVariables._cv_raceStatus) seen.Add(commonVariables._cv_raceStatus);
		}
		Assert.Equal(new[] { 0, 1, 2 }, seen);
		Assert.Equal(0, commonVariables._fleezeControl);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Player").Length);

		// The player lets assist2 drive to the goal, waiting up to 40 seconds for status 3.
		Game.run("seconds 5.2", "key S up", "button assist2 down", "frames 1", "button assist2 up");
		Assert.True(Game.until(3, 40f));
		Assert.True(commonVariables._goalMe);
		Assert.True(commonVariables._timePlayer[0, 0] > 0f);
		Assert.True(Game.until(4, 8f));
		Game.run("seconds 14");
		Assert.True(commonVariables._completeWpLoad);
		Assert.True(Game.find("podium").activeSelf);

		// the podium holds the three goal times in order, with 25, 15 and 10 points
		int[] order = { 0, 1, 2 };
		// Sorting the player indices by goal time gives the finishing order, and index 0 is the
		// local player.
		System.Array.Sort(order, (a, b) => commonVariables._timePlayer[a, 0].CompareTo(commonVariables._timePlayer[b, 0]));
		racingSystem rs = Game.get<racingSystem>("racingSystem");
		int[] points = { 25, 15, 10 };
		for (int i = 0; i < 3; i++) {
			GameObject g = order[i] == 0 ? commonVariables._myPlayer : commonVariables._otherPlayers[order[i]];
			Assert.Equal(g.name.Substring(1), rs._resultPlayerNames[i].text);
			Assert.Equal(points[i], commonVariables._playerGpPoints[order[i]]);
			// Each finisher's name, without its leading digit, points and podium spot must match
			// its place.
			Assert.Equal(rs._wpPos[i].position, g.transform.position);
		}
		int myRank = System.Array.IndexOf(order, 0);
		Assert.Equal(myRank, commonVariables._currentRank);
		// A win plays voice0_18 and any other rank plays voice0_17.
		Assert.Equal(myRank == 0 ? "voice0_18" : "voice0_17", SoundManager.Instance._voice.clip.name);

		// a quick race goes back to the lobby through the loading scene
		Game.run("click racingSystem forceExitRace", "frames 2");
		// forceExitRace sets the lobby as the next scene and resets race status to 0.
		Assert.Equal("omLobby", commonVariables._loadSceneName);
		Assert.Equal(0, commonVariables._cv_raceStatus);
		Game.noExceptions();
	}

	// stops the race where it stands and ranks the data given: goal times, laps, checkpoints, distance
	static void rankBy (float[] goal, int[] lap, int[] pos, float[] dist) {
		Assert.True(Game.until(2, 10f));
		// The checkpoint receivers are disabled so that live driving cannot overwrite the planted
		// times.
		commonVariables._myPlayer.GetComponent<chkPointReceiver>().enabled = false;
		foreach (GameObject g in commonVariables._otherPlayers) if (g != null) g.GetComponent<chkPointReceiver>().enabled = false;
		for (int i = 0; i < goal.Length; i++) {
			// Each row is cleared over checkpoints 0 to _maxChkPoints. Entry 0 then holds the goal
			// time, 0 for not finished, and entries 1 to pos[i] get nonzero values as checkpoints
			// passed.
			for (int k = 0; k <= commonVariables._maxChkPoints; k++) commonVariables._timePlayer[i, k] = 0f;
			commonVariables._timePlayer[i, 0] = goal[i];
			for (int k = 1; k <= pos[i]; k++) commonVariables._timePlayer[i, k] = k;
			commonVariables._lapPlayer[i] = lap[i];
			commonVariables._endDistance[i] = dist[i];
		}
		// Status 3 is held for one frame before 4, and five seconds then let the results be
		// written.
		commonVariables._cv_raceStatus = 3;
		Game.run("frames 1");
		commonVariables._cv_raceStatus = 4;
		Game.run("seconds 5");
	}

	[Fact]
	public void machinesThatDidNotFinishRankByLapThenCheckpointThenDistance () {
		Game.race(1, 5, 2);
		// 0 finished; 1 and 2 reached checkpoint 5 of lap 2, 2 nearer the next; 3 is a lap behind; 4 at checkpoint 3
		rankBy(new[] { 50f, 0f, 0f, 0f, 0f }, new[] { 2, 2, 2, 1, 2 }, new[] { 8, 5, 5, 7, 3 }, new[] { 0f, 30f, 10f, 5f, 1f });
		// Places score 25, 15 and 10. Machine 0 finished and gets 25. Machines 1 and 2 tie on lap
		// and checkpoint, and 2's distance of 10 beats 1's 30, so 2 gets 15 and 1 gets 10.
		// Machines 3 and 4 and the sixth slot get 0.
		Assert.Equal(new[] { 25, 10, 15, 0, 0, 0 }, commonVariables._playerGpPoints);
	}

	[Fact]
	public void aFinisherStaysAheadOfAMachineStillOnTheLastLap () {
		Game.race(1, 3, 2);
		// 1 beat 0 to the goal; 2 is on the last lap at checkpoint 5
		rankBy(new[] { 50f, 40f, 0f }, new[] { 2, 2, 2 }, new[] { 8, 8, 5 }, new[] { 0f, 0f, 10f });
		// A goal time of 40 beats 50, so 1 gets 25 and 0 gets 15. Machine 2 has not finished and
		// gets 10.
		Assert.Equal(new[] { 15, 25, 10, 0, 0, 0 }, commonVariables._playerGpPoints);

		// a new second place moves the old second to third, still ahead of 3 at checkpoint 3 of the last lap
		Game.race(1, 4, 2);
		rankBy(new[] { 15f, 13f, 14f, 0f }, new[] { 2, 2, 2, 2 }, new[] { 8, 8, 8, 3 }, new[] { 0f, 0f, 0f, 10f });
		// Times 13, 14 and 15 put 1, 2 and 0 in that order with 25, 15 and 10. Machine 3 gets
		// nothing.
		Assert.Equal(new[] { 10, 25, 15, 0, 0, 0 }, commonVariables._playerGpPoints);
	}

	[Fact]
	public void grandPrixCarriesPointsToTheNextCourseAndRetryTakesThemBack () {
		commonVariables._singleSelectLv = 1;
		commonVariables._singleSelectNum = 2;
		commonVariables._courseNumbers = new[] { 1, 3, 5 };
		// Mode 2 with 9 laps passed in. The table's lap count replaces the 9.
		Game.race(1, 3, 9, 2);
		// race reset _maxRaceCount to 1, so it is set to 3 and the scene is loaded again with the
		// three-race value.
		commonVariables._maxRaceCount = 3;
		Game.run("scene raceC01");
		// the laps come from the grand prix table: "030302"
		Assert.Equal(3, commonVariables._maxLap);
		rankBy(new[] { 40f, 30f, 50f }, new[] { 3, 3, 3 }, new[] { 8, 8, 8 }, new[] { 0f, 0f, 0f });
		Assert.Equal(new[] { 15, 25, 10, 0, 0, 0 }, commonVariables._playerGpPoints);
		Assert.Equal(1, commonVariables._raceCurrentProgress);

		// forceExitRace moves on to the next course in _courseNumbers, course 3, with the progress
		// kept.
		Game.run("click racingSystem forceExitRace", "frames 3");
		Assert.Equal("raceC03", Host.sceneName);
		Assert.Equal(3, commonVariables._currentCourseNumber);
		Assert.Equal(3, commonVariables._maxLap);
		rankBy(new[] { 30f, 40f, 50f }, new[] { 3, 3, 3 }, new[] { 10, 10, 10 }, new[] { 0f, 0f, 0f });
		// Course 3 has 10 checkpoints, so pos 10 is a full lap there.
		Assert.Equal(10, commonVariables._maxChkPoints);
		// The second race gives 25, 15 and 10 to 0, 1 and 2, which added to 15, 25 and 10 makes
		// 40, 40 and 20.
		Assert.Equal(new[] { 40, 40, 20, 0, 0, 0 }, commonVariables._playerGpPoints);

		// retrying the race takes its points back
		Game.run("click racingSystem retryOfflineGp");
		// Retrying removes only the current race's points and leaves the totals from the first
		// race.
		Assert.Equal(new[] { 15, 25, 10, 0, 0, 0 }, commonVariables._playerGpPoints);
		Game.noExceptions();
	}

	[Fact]
	public void timeAttackRunsTheClockTakesTenSecondsABreakAndSavesTheRecordTable () {
		// Mode 3 is time attack. Five saved records for course 1 go in PlayerPrefs before the
		// scene reloads.
		Game.race(1, 3, 1, 3);
		float[] records = { 10f, 20f, 30f, 40f, 50f };
		for (int i = 1; i <= 5; i++) {
			PlayerPrefs.SetString("otak_name_1_" + i, "R" + i);
			PlayerPrefs.SetFloat("otak_time_1_" + i, records[i - 1]);
		}
		commonVariables._offlineTatkSelectNum = 1;
		commonVariables._offlineTatkPlayerName = "BOB";
		Game.run("scene raceC01");
		// Entry [2, 1] holds the third record's time, formatted with two decimals.
		Assert.Equal("30.00", commonVariables._offlineTatkData[2, 1]);
		Assert.True(Game.until(2, 10f));
		Game.run("seconds 2");
		Assert.InRange(commonVariables._tatkTime, 1.9f, 2.1f);

		// a broken CPU is taken off the course and ten seconds off the clock
		GameObject cpu = commonVariables._otherPlayers[1];
		cpu.GetComponent<machineStatus>()._currentHealth = 0;
		Game.run("seconds 1");
		// Two seconds on the clock, then the 10-second deduction and one more second, gives about
		// 2 - 10 + 1 = -7.
		Assert.InRange(commonVariables._tatkTime, -7.1f, -6.9f);
		Assert.Equal("BREAK " + cpu.name.Substring(1), Game.get<racingUI>("hud")._mesLabel.text);
		Game.run("seconds 6");
		// Unity's == on a destroyed GameObject is true against null, so this checks the broken CPU
		// was removed.
		Assert.True(cpu == null);

		// A time of 25 falls between the records 20 and 30, so the player ranks third.
		commonVariables._tatkTime = 25f;
		commonVariables._cv_raceStatus = 3;
		Assert.True(Game.until(4, 8f));
		Game.run("seconds 6");
		Assert.Equal(3, commonVariables._currentRank);
		// BOB is inserted at place 3, the old 30 and 40 shift down, and the old 50 drops out.
		string[] names = { "R1", "R2", "BOB", "R3", "R4" };
		float[] times = { 10f, 20f, 25f, 30f, 40f };
		for (int i = 1; i <= 5; i++) {
			Assert.Equal(names[i - 1], PlayerPrefs.GetString("otak_name_1_" + i, ""));
			Assert.Equal(times[i - 1], PlayerPrefs.GetFloat("otak_time_1_" + i, 0f));
		}
		commonVariables._offlineTatkPlayerName = string.Empty;
		Assert.True(commonVariables._completeWpLoad);
		Game.noExceptions();
	}

	[Fact]
	public void timeAttackRanksAgainstTheOtherPlayersInTheRankingServerOnceTheTrialIsOver () {
		long now = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		KiiBucket bucket = Kii.Bucket("course2");
		// The third object's date is 40 days earlier: 40 × 24 × 3600 × 1000 milliseconds.
		object[,] others = { { "A", 10.0, now }, { "B", 30.0, now }, { "OLD", 5.0, now - 40L * 24 * 3600 * 1000 } };
		for (int i = 0; i < 3; i++) {
			KiiObject o = bucket.NewKiiObject();
			o["name"] = others[i, 0];
			o["time"] = others[i, 1];
			o["date"] = others[i, 2];
			o.Save();
		}
		config._trialMode = false;
		// Trial mode is off and game saving is on for this ranking path. Trial mode is restored in
		// finally.
		config._isGameSaving = true;
		try {
			foreach (float t in new[] { 25f, 8f }) {
				Game.race(2, 2, 1, 3);
				Assert.True(Game.until(2, 10f));
				commonVariables._tatkTime = t;
				commonVariables._cv_raceStatus = 3;
				Game.run("seconds 12");
				// 25 ranks second behind A's 10 and 8 ranks first, so OLD's 5 is not counted
				// either time.
				Assert.Equal(t == 25f ? 2 : 1, commonVariables._currentRank);
			}
		} finally {
			config._trialMode = true;
		}
		int mine = 0;
		// One object must carry the player's network name, and its time is 8.0.
		bucket.Query(new KiiQuery(KiiClause.Equals("name", playerParameter._networkName)), (res, e) => {
			mine = res.Count;
			Assert.Equal(8.0, res[0].GetDouble("time"), 3);
		});
		Assert.Equal(1, mine);
		Game.noExceptions();
	}
}
