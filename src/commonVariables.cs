/*
 * Holds static state that scenes and scripts share across scene loads: the current scene, race
 * settings, race progress, the local machine's controls and readings, and build counters.
 * initVarBeforeRace resets race and control values, sizes the checkpoint time table for the
 * selected course and loads five stored time attack records. initVarAfterRace clears race flags,
 * player references and the build counters, and sets the time scale back to 1.
 */
using System;
using UnityEngine;

public static class commonVariables {
		//SCENE
		//0 = menu, 1 = race, 2 = builder base, 3 = machine design, 4 = L weapon design, 5 = R weapon design
		public static int _currentPlace;
		public static string _loadSceneName = "mainMenu";
		public static bool _isShowLoading;
		public static int _errNumber;

		//RACE SETTINGS (set by the race menus)
		//1 = quick race, 2 = grand prix, 3 = time attack
		public static int _raceMode = 1;
		public static bool _isOnline;
		public static int _currentCourseNumber = 1;
		public static int[] _courseNumbers = { 1, 2, 3, 4, 5, 6 };
		public static int _maxRaceCount = 1;
		public static int _raceCurrentProgress;
		public static int _singleSelectLv = 1;
		public static int _singleSelectNum = 1;
		public static int _currentRacingPlayerNumbers = 6;
		public static string[] _cpuUsing = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
		public static int _maxLap = 3;
		public static int _maxChkPoints;
		public static bool _useReverseshift;
		public static bool _showRacingTutorial;
		public static int _offlineTatkSelectNum = 1;
		public static string _offlineTatkPlayerName = string.Empty;

		//RACE
		//0 loading, 1 ready, 2 racing, 3 my goal, 4 result
		public static int _cv_raceStatus;
		public static bool _goalMe;
		public static bool _completeWpLoad;
		public static int _currentRank;
		public static GameObject _myPlayer;
		/// <summary>
		/// There are six player slots, matching the six-entry arrays below.
		/// </summary>
		public static GameObject[] _otherPlayers = new GameObject[6];
		//[player, 0] goal time, [player, k] time at checkpoint k
		public static float[,] _timePlayer = new float[6, 1];
		public static int[] _lapPlayer = new int[6];
		public static float[] _endDistance = new float[6];
		public static int[] _playerGpPoints = new int[6];
		public static float _tatkTime;
		public static string[,] _offlineTatkData = new string[5, 2];
		//epoch milliseconds
		public static string _serverTime = "0";
		public static bool _spVoiceFlag;

		//PLAYER MACHINE
		public static float _currentVelocity;
		public static float _xAxis;
		public static float _yAxis;
		public static float _xAxis2Delay;
		public static float _sbstLR;
		public static bool _enabledBst;
		public static bool _enabledSbst;
		public static bool _enabledOverride;
		public static bool _preOverride;
		public static bool _isTurned;
		public static bool _isTurnStart;
		public static int _jkrState;
		public static float _returnTimer;
		public static float _rsProgress;
		public static GameObject _lockTarget;
		public static float _lockProgress;
		public static bool _uiDam;
		public static bool _uiHit;
		public static float[] _wepCoolingVal = new float[2];
		public static float[] _wepEnergyVal = new float[2];
		public static float[] _systemErrorAmounts = new float[3];
		public static string[] _astNames = new string[3];
		public static int[] _astRemanings = new int[3];
		public static int[] _astMaxNum = new int[3];
		public static int[] _astReloading = new int[3];
		public static float _astAutoDriveRemaining;

		//BUILD
		public static int _fleezeControl;
		/// <summary>
		/// This and _fleezeControl count running builds: each buildMachine rebuild raises both, and
		/// endBuild lowers them but stops at zero, because initVarAfterRace may already have set
		/// them back.
		/// </summary>
		public static int _buildRefreshing;
		public static bool _fleezeBuilding;
		public static bool _alwaysRepaintMode;
		public static bool _asmCurrentBuildingIsMain = true;
		public static int _partsCollisionError;
		public static machineStatus _machineStatus;
		public static machineBuildingData _buildingData;

		public static void initVarBeforeRace () {
				_cv_raceStatus = 0;
				_goalMe = false;
				_completeWpLoad = false;
				_currentRank = 0;
				_myPlayer = null;
				_otherPlayers = new GameObject[6];
				// The table has one column for the goal plus one per checkpoint, so a course with
				// 4 checkpoints gives [6, 5]; the course data must parse as an integer.
				_timePlayer = new float[6, int.Parse(singleData._courseData[_currentCourseNumber, 1]) + 1];
				_lapPlayer = new int[6];
				_endDistance = new float[6];
				// Grand prix points carry across the races of a series and are reset only when the
				// progress is 0.
				if (_raceCurrentProgress == 0) {
						_playerGpPoints = new int[6];
				}
				_tatkTime = 0f;
				// Stored as Unix epoch milliseconds in text form.
				_serverTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();

				_currentVelocity = 0f;
				_xAxis = 0f;
				_yAxis = 0f;
				_xAxis2Delay = 0f;
				_enabledBst = false;
				_enabledSbst = false;
				_enabledOverride = false;
				_preOverride = false;
				_isTurned = false;
				_isTurnStart = false;
				_jkrState = 0;
				_returnTimer = 0f;
				_rsProgress = 0f;
				_lockTarget = null;
				_lockProgress = 0f;
				_uiDam = false;
				_uiHit = false;
				_wepCoolingVal = new float[2];
				_wepEnergyVal = new float[2];
				_systemErrorAmounts = new float[3];
				_astNames = new string[3];
				_astRemanings = new int[3];
				_astMaxNum = new int[3];
				_astReloading = new int[3];
				_astAutoDriveRemaining = 0f;

				//time attack records of the selected course (racingSystem.rankCalcTatk saves them)
				if (_offlineTatkPlayerName == string.Empty) {
						// With no name set yet, the records use the network name.
						_offlineTatkPlayerName = playerParameter._networkName;
				}
				// The keys join the selection and the rank, so selection 2, rank 1 reads
				// "otak_name_2_1"; a missing entry reads "-----" and 999.99, and times are kept to
				// two decimals.
				for (int i = 1; i <= 5; i++) {
						string _key = _offlineTatkSelectNum + "_" + i;
						_offlineTatkData[i - 1, 0] = PlayerPrefs.GetString("otak_name_" + _key, "-----");
						_offlineTatkData[i - 1, 1] = PlayerPrefs.GetFloat("otak_time_" + _key, 999.99f).ToString("f2");
				}
		}

		public static void initVarAfterRace () {
				_cv_raceStatus = 0;
				_goalMe = false;
				_completeWpLoad = false;
				_enabledOverride = false;
				_preOverride = false;
				_jkrState = 0;
				_lockTarget = null;
				_myPlayer = null;
				_otherPlayers = new GameObject[6];
				// The build counts go to zero even while builds are running; endBuild then finds
				// them at zero and leaves them there.
				_fleezeControl = 0;
				_buildRefreshing = 0;
				// This keeps a changed time scale from carrying into the next scene.
				Time.timeScale = 1f;
		}
}
