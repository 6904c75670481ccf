/*
 * Runs race scene raceC06 as an online room through PhotonNetwork and checks loading, starting,
 * results, leaving players, disconnects and remote messages. The online helper sets the room state
 * a lobby would leave behind. Tests add or remove other room players through PhotonNetwork.join
 * and leave or the join and leave commands, inject remote calls with the rpc command, and read
 * PhotonView ownership, player custom properties and the shared commonVariables. Every test sets
 * PhotonNetwork.offlineMode back to true at its end, inside finally where players were added, so
 * later tests start offline.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	// an online race on course 6 (two laps) with one CPU slot, as the lobby would leave it
	static void online () {
		Host.exceptions.Clear();
		Host.releaseInput();
		Time.timeScale = 1f;
		PlayerPrefs.DeleteAll();
		PhotonNetwork.offlineMode = false;
		// obs false marks the local player as a racer. The spectator test sets obs true for its
		// watcher, who then does not hold the start. state starts at 0, and the first test watches
		// it move to 2 and then 3.
		PhotonNetwork.player.NickName = "1ARTIST";
		PhotonNetwork.player.CustomProperties["obs"] = false;
		PhotonNetwork.player.CustomProperties["state"] = 0;
		commonVariables._isOnline = true;
		commonVariables._raceMode = 1;
		commonVariables._maxRaceCount = 1;
		commonVariables._raceCurrentProgress = 0;
		commonVariables._currentCourseNumber = 6;
		commonVariables._courseNumbers = new[] { 6, 1, 2 };
		// CPU07 in slot 2 of _cpuUsing becomes the machine named 2CPU-07 at _otherPlayers[2].
		commonVariables._cpuUsing = new[] { "", "", "CPU07", "", "", "" };
		commonVariables._showRacingTutorial = false;
		config._keepSecret = true;
		commonVariables._fleezeControl = 0;
		commonVariables._buildRefreshing = 0;
		commonVariables._errNumber = 0;
		commonVariables._loadSceneName = string.Empty;
		Game.run("scene raceC06");
	}

	static void myGoal () {
		// The local player's goal time and race status 3 are written directly instead of driving
		// the course.
		commonVariables._timePlayer[0, 0] = 50f;
		commonVariables._cv_raceStatus = 3;
	}

	[Fact]
	public void theRoomLoadsStartsTogetherAndLeavesForTheLobby () {
		online();
		// _maxLap is not set by the helper, so its value of 2 must come from the online race
		// setup.
		Assert.Equal(2, commonVariables._maxLap);
		Assert.True(Game.until(1, 16f));
		GameObject me = commonVariables._otherPlayers[0], cpu = commonVariables._otherPlayers[2];
		Assert.True(me == commonVariables._myPlayer);
		// The local machine belongs to this client and is not a scene object. The CPU below is a
		// scene view.
		Assert.True(me.GetComponent<PhotonView>().isMine && !me.GetComponent<PhotonView>().isSceneView);
		Assert.Equal("2CPU-07", cpu.name);
		Assert.True(cpu.GetComponent<PhotonView>().isSceneView);
		Assert.Equal(2, PhotonNetwork.player.CustomProperties["state"]);
		Assert.True(Game.until(2, 5f));

		SteamAchievements.ClearAchievement("ACHIEVEMENT_02");
		// A break count of 7 set before the goal must be found in SaveData after the room is left.
		playerParameter._acvBreakCount = 7;
		myGoal();
		Assert.True(Game.until(4, 8f));
		// Up to 1000 frames are run until _completeWpLoad is set, before the player's
		// PhotonTransformView is checked.
		for (int i = 0; i < 1000 && !commonVariables._completeWpLoad; i++) Host.frame();
		Assert.Null(me.GetComponent<PhotonTransformView>());
		Game.run("seconds 1");
		Assert.Equal(3, PhotonNetwork.player.CustomProperties["state"]);
		// The result screen gives way to omLobby within 9.5 more seconds.
		Game.run("seconds 9.5");
		Assert.Equal("omLobby", commonVariables._loadSceneName);
		bool got;
		Assert.True(SteamAchievements.GetAchievement("ACHIEVEMENT_02", out got) && got);
		Assert.Equal(7, SaveData.GetInt("acvBreakCount", 0));
		Game.noExceptions();
		PhotonNetwork.offlineMode = true;
	}

	[Fact]
	public void aRoomThatDoesNotGatherForTheResultIsLeftAfterThirtySeconds () {
		// Two extra racers with state 2 join before the scene loads, so the start does not wait
		// for them.
		PhotonPlayer rival = PhotonNetwork.join("2RIVAL");
		PhotonPlayer ghost = PhotonNetwork.join("3GHOST");
		foreach (PhotonPlayer p in new[] { rival, ghost }) {
			p.CustomProperties["obs"] = false;
			p.CustomProperties["state"] = 2;
		}
		StringWriter log = new StringWriter();
		try {
			online();
			Assert.True(Game.until(2, 20f));
			Host.log = log;
			PhotonNetwork.leave(ghost);
			// Leaving during the race is logged with the name without its leading digit.
			Assert.Contains("Left Racing Player: GHOST", log.ToString());

			myGoal();
			Assert.True(Game.until(4, 8f));
			for (int i = 0; i < 1000 && !commonVariables._completeWpLoad; i++) Host.frame();
			// rival never reports the result state, so the room is left on a 30-second limit:
			// still there at 29 seconds, gone to omLobby by 30.5.
			Game.run("seconds 29");
			Assert.NotEqual("omLobby", commonVariables._loadSceneName);
			Game.run("seconds 1.5");
			Assert.Equal("omLobby", commonVariables._loadSceneName);
		} finally {
			Host.log = TextWriter.Null;
			PhotonNetwork.leave(rival);
			PhotonNetwork.offlineMode = true;
		}
		Game.noExceptions();
	}

	[Fact]
	public void aPlayerWhoLeavesDuringLoadingLetsTheRaceStart () {
		// 2LATE joins with state 0, so after eight seconds the race status is still 0. It starts
		// once 2LATE leaves.
		Game.run("join 2LATE 0");
		// a spectator in the room does not hold the race
		PhotonPlayer watcher = PhotonNetwork.join("3WATCH");
		watcher.CustomProperties["obs"] = true;
		try {
			online();
			Game.run("seconds 8");
			Assert.Equal(0, commonVariables._cv_raceStatus);
			Game.run("leave 2LATE");
			Assert.True(Game.until(2, 20f));
		} finally {
			// 2LATE is made to leave again in finally so it is gone even if an earlier assertion
			// fails.
			Game.run("leave 2LATE");
			PhotonNetwork.leave(watcher);
			PhotonNetwork.offlineMode = true;
		}
		Game.noExceptions();
	}

	[Fact]
	public void thePlayersShotDamagesACpuThatTheMasterClientRuns () {
		online();
		Assert.True(Game.until(2, 20f));
		GameObject me = commonVariables._otherPlayers[0], cpu = commonVariables._otherPlayers[2];
		Game.hold(me, new Vector3(300f, 3f, 0f));
		Game.hold(cpu, new Vector3(300f, 3f, 150f));
		// Mouse button 0 is held until bullet BLT_0ARTIST exists, checking for at most 60 frames,
		// then released.
		Game.run("seconds 1.5", "mouse 0 down");
		for (int i = 0; i < 60 && GameObject.Find("BLT_0ARTIST") == null; i++) Game.run("frames 1");
		Game.run("mouse 0 up", "seconds 1.5");
		machineStatus cs = cpu.GetComponent<machineStatus>();
		// The hit must take exactly 1000 off the CPU's health.
		Assert.Equal(cs._maxHealth - 1000, cs._currentHealth);
		Game.noExceptions();
		PhotonNetwork.offlineMode = true;
	}

	[Fact]
	public void aDisconnectGoesBackToTheLobbyWithAnError () {
		online();
		Assert.True(Game.until(2, 20f));
		// The disconnect sets error 1, targets omLobby and resets race status at once. The loading
		// scene follows two frames later.
		PhotonNetwork.Disconnect();
		Assert.Equal(1, commonVariables._errNumber);
		Assert.Equal("omLobby", commonVariables._loadSceneName);
		Assert.Equal(0, commonVariables._cv_raceStatus);
		Game.run("frames 2");
		Assert.Equal("loading", Host.sceneName);
		PhotonNetwork.offlineMode = true;
	}

	[Fact]
	public void messagesFromOtherClientsReachTheirScripts () {
		online();
		Assert.True(Game.until(2, 20f));
		GameObject cpu = commonVariables._otherPlayers[2];
		machineStatus cs = cpu.GetComponent<machineStatus>();
		statusManagement csm = cpu.GetComponent<statusManagement>();

		// a shot that another client fired from this machine, with its error code
		Game.run("rpc 0ARTIST fireWepL true 0,0,0 2CPU-07 010");
		Game.run("frames 1");
		// The created bullet aims at the CPU's lockTarget child with power 850. The assertions
		// check which error flags it carries.
		bulletSystem b = GameObject.Find("BLT_0ARTIST").GetComponent<bulletSystem>();
		Assert.True(b._errDam && !b._errBst && !b._errOr);
		Assert.True(b._targetObj == cpu.transform.Find("lockTarget").gameObject);
		Assert.Equal(850, b._wepPow);

		// sendDamage addressed to 2CPU-07 lowers its health by the 3000 given.
		Game.run("rpc 2CPU-07 sendDamage 3000 0,0,0 0");
		Game.run("frames 1");
		Assert.Equal(cs._maxHealth - 3000, cs._currentHealth);
		// Both UI flags are cleared so that the two messages to 0ARTIST must be what sets them.
		commonVariables._uiDam = commonVariables._uiHit = false;
		Game.run("rpc 0ARTIST sendDam");
		Game.run("rpc 0ARTIST sendHit");
		Assert.True(commonVariables._uiDam && commonVariables._uiHit);

		// syncReverseShift true puts the CPU in its sub form and rebuilds it from its sub parts
		// code.
		Game.run("rpc 2CPU-07 syncReverseShift true");
		Assert.False(csm._currentFormIsMain);
		Assert.Equal(cpu.GetComponent<machineBuildingData>()._partsCodeSub, csm._buildMachine._partsCode);
		Game.run("seconds 1");

		// syncAssist spawns the named prefab with power 5000, flagged as not owned by this client.
		Game.run("rpc 2CPU-07 syncAssist 0,50,0 0,1,0 models/bullets/assist_cannon 5000");
		nonHitBombSystem n = GameObject.Find("assist_cannon(Clone)").GetComponent<nonHitBombSystem>();
		Assert.Equal(5000f, n._pow);
		Assert.False(n._isMine);

		int left = cs._astRemainingSub[2];
		// syncAssistLaser 2 uses one charge of sub assist 2, and 3.1 seconds later assist3 shows
		// its charge effect.
		Game.run("rpc 2CPU-07 syncAssistLaser 2");
		Assert.Equal(left - 1, cs._astRemainingSub[2]);
		Game.run("seconds 3.1");
		Assert.True(cpu.transform.Find("assist3").GetComponent<assistSystem>()._chargeEffects.activeSelf);
		Game.noExceptions();
		PhotonNetwork.offlineMode = true;
	}
}
