/*
 * Rewrites the race HUD every frame from static state in commonVariables and playerParameter.
 * Update drives the start countdown and the delay after the goal by changing
 * commonVariables._cv_raceStatus, re-shows the target panel when the lock target changes, calls
 * showMachine for the status labels, and clears a one-off message after two seconds. A message
 * appears when the static _mesNumber is set, with _mesTargetName for a break; Start resets
 * _mesNumber to 0.
 */
using UnityEngine;

public class racingUI : MonoBehaviour {
		//1 = a machine broke, 2 = goal
		public static int _mesNumber;
		public static string _mesTargetName = string.Empty;

		public UILabel _countLabel;
		public UILabel _mesLabel;
		//the locked target's status (moreInfomationAstUI)
		public GameObject _moreInfo;
		//the player's machine: shield, energy, override gauge, speed, rank and lap
		public UILabel _statusLabel;
		//each weapon's energy and heat
		public UILabel _wepLabel;
		//each assist: name, remaining/max, reload
		public UILabel[] _astLabels = new UILabel[3];
		public UILabel _errLabel;
		//hit and damage marks
		public UILabel _hitLabel;
		public UILabel _rsLabel;
		public UILabel _returnLabel;
		private GameObject _moreInfoTarget;
		private float _timer;
		private float _mesTimer;
		private float _hitTimer;
		private float _damTimer;

		void Start () {
				_mesNumber = 0;
		}

		void Update () {
				//start countdown: ready -> racing
				if (commonVariables._cv_raceStatus == 1) {
						_timer += Time.deltaTime;
						// The label shows the whole seconds left. At _timer 0.4 it reads 3, at 1.7
						// it reads 2, and at 2.9 it reads 1. After three seconds the timer is
						// zeroed for reuse and the status moves to START.
						_countLabel.text = (3 - (int)_timer).ToString();
						if (_timer >= 3f) {
								_timer = 0f;
								_countLabel.text = "GO!";
								commonVariables._cv_raceStatus = (int)tmpRaceStatus.START;
						}
				//close after my goal: goal -> result
				} else if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING) {
						_timer += Time.deltaTime;
						// This reuses the same _timer, which was zeroed when the countdown ended,
						// to wait five seconds before the status moves to FINALLY.
						if (_timer >= 5f) {
								_timer = 0f;
								commonVariables._cv_raceStatus = (int)tmpRaceStatus.FINALLY;
						}
				}

				if (commonVariables._lockTarget != _moreInfoTarget) {
						_moreInfoTarget = commonVariables._lockTarget;
						// When one target replaces another, switching off and on again makes the
						// panel's scripts get OnDisable and OnEnable for the new target. With no
						// target, the panel stays hidden.
						_moreInfo.SetActive(false);
						_moreInfo.SetActive(_moreInfoTarget != null);
				}

				showMachine();

				if (_mesNumber == 1) {
						_mesLabel.text = "BREAK " + _mesTargetName;
				} else if (_mesNumber == 2) {
						_mesLabel.text = "FINISH";
				}
				if (_mesNumber > 0) {
						// The two-second clock is not restarted when another message arrives while
						// one is showing, so the newer text only gets the time that is left.
						_mesTimer += Time.deltaTime;
						if (_mesTimer > 2f) {
								_mesTimer = 0f;
								_mesNumber = 0;
								_mesLabel.text = string.Empty;
						}
				}
		}

		void showMachine () {
				// Without a player machine, no label is touched and the reverse-shift progress
				// below does not drain.
				if (commonVariables._myPlayer == null) {
						return;
				}
				machineStatus _status = commonVariables._myPlayer.GetComponent<machineStatus>();
				_statusLabel.text = "SHIELD " + playerParameter._currentHealth + "/" + playerParameter._maxHealth
						+ "  ENERGY " + Mathf.RoundToInt(playerParameter._currentEnergy) + "/" + Mathf.RoundToInt(playerParameter._maxEnergy)
						+ "  OVERRIDE " + Mathf.RoundToInt(playerParameter._currentOrGage) + "%"
						+ "  SPEED " + Mathf.RoundToInt(commonVariables._currentVelocity)
						+ "  POS " + _status._currentRank
						+ "  LAP " + commonVariables._lapPlayer[_status._myNumber] + "/" + commonVariables._maxLap;
				_wepLabel.text = "L ENERGY " + percent(commonVariables._wepEnergyVal[0]) + " HEAT " + percent(commonVariables._wepCoolingVal[0])
						+ "  R ENERGY " + percent(commonVariables._wepEnergyVal[1]) + " HEAT " + percent(commonVariables._wepCoolingVal[1]);
				// An empty assist name blanks that slot's line instead of showing its counts.
				for (int i = 0; i < 3; i++) {
						_astLabels[i].text = string.IsNullOrEmpty(commonVariables._astNames[i]) ? string.Empty
								: commonVariables._astNames[i] + " " + commonVariables._astRemanings[i] + "/" + commonVariables._astMaxNum[i] + " RELOAD " + commonVariables._astReloading[i] + "%";
				}
				_errLabel.text = "ERROR BOOST " + percent(commonVariables._systemErrorAmounts[0]) + " DAMAGE " + percent(commonVariables._systemErrorAmounts[1])
						+ " OVERRIDE " + percent(commonVariables._systemErrorAmounts[2]);

				//a mark shows for a second after each hit and damage
				_hitLabel.text = (mark(ref commonVariables._uiHit, ref _hitTimer) ? "HIT " : string.Empty)
						+ (mark(ref commonVariables._uiDam, ref _damTimer) ? "DAMAGE" : string.Empty);

				//the reverse shift runs about four seconds
				commonVariables._rsProgress = Mathf.Max(0f, commonVariables._rsProgress - Time.deltaTime / 4f);
				// With progress at 0.75 the label reads REVERSE SHIFT 25%; at 0 it is blank.
				_rsLabel.text = commonVariables._rsProgress > 0f ? "REVERSE SHIFT " + percent(1f - commonVariables._rsProgress) : string.Empty;
				_returnLabel.text = commonVariables._returnTimer > 0f ? "RETURN " + commonVariables._returnTimer.ToString("f1") : string.Empty;
		}

		/// <summary>
		/// Because the flag is passed by reference, the one-second expiry clears the shared flag in
		/// commonVariables. A flag raised again while it is still true keeps its running timer.
		/// </summary>
		bool mark (ref bool _flag, ref float _markTimer) {
				if (_flag) {
						_markTimer += Time.deltaTime;
						if (_markTimer > 1f) {
								_markTimer = 0f;
								_flag = false;
						}
				}
				return _flag;
		}

		/// <summary>
		/// Takes a fraction from 0 to 1: 0.456 gives 46%.
		/// </summary>
		static string percent (float _val) {
				return Mathf.RoundToInt(_val * 100f) + "%";
		}
}
