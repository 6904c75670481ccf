/*
 * Tracks one machine's race from trigger hits on numbered checkpoints. It times the race, records
 * each checkpoint time and lap in the shared commonVariables tables, works out the position and
 * marks the goal; Update keeps the distance to the next checkpoint.
 */
using UnityEngine;

public class chkPointReceiver : MonoBehaviour {
		public machineStatus _machineStatus;
		public bool _isMine;
		public int _currentLap = 1;
		//checkpoints passed in this lap
		public int _currentPos;
		public float _racingTime;
		private bool _goal;
		private GameObject _nextChkPoint;

		void Start () {
				commonVariables._lapPlayer[_machineStatus._myNumber] = _currentLap;
				_nextChkPoint = GameObject.Find("chkPoint1");
		}

		void Update () {
				if (commonVariables._cv_raceStatus >= (int)tmpRaceStatus.START && !_goal) {
						_racingTime += Time.deltaTime;
						if (_nextChkPoint != null) {
								commonVariables._endDistance[_machineStatus._myNumber] = Vector3.Distance(transform.position, _nextChkPoint.transform.position);
						}
				}
		}

		//checkpoints are triggers named chkPoint1 .. chkPointN, N on the goal line
		void OnTriggerEnter (Collider col) {
				if (_goal || commonVariables._cv_raceStatus < (int)tmpRaceStatus.START || !col.name.StartsWith("chkPoint")) {
						return;
				}
				// "chkPoint" is eight characters, so "chkPoint12" gives 12; a suffix that is not a
				// number throws.
				int _k = int.Parse(col.name.Substring(8));
				if (_k != _currentPos + 1) {
						return;
				}
				int _num = _machineStatus._myNumber;
				_currentPos = _k;
				commonVariables._timePlayer[_num, _k] = _racingTime;

				//position: one more for every machine already past this point
				int _rank = 1;
				// Six slots are checked. For example, if one rival is a lap ahead and another has
				// a time recorded at this point in the same lap, the rank is 3.
				for (int i = 0; i < 6; i++) {
						if (i != _num && (commonVariables._lapPlayer[i] > _currentLap || (commonVariables._lapPlayer[i] == _currentLap && commonVariables._timePlayer[i, _k] > 0f))) {
								_rank++;
						}
				}
				_machineStatus._currentRank = _rank;

				if (_k == commonVariables._maxChkPoints) {
						if (_currentLap >= commonVariables._maxLap) {
								_goal = true;
								commonVariables._timePlayer[_num, 0] = _racingTime;
								if (_isMine) {
										commonVariables._goalMe = true;
										commonVariables._cv_raceStatus = (int)tmpRaceStatus.PLAYING;
								}
						} else {
								_currentLap++;
								_currentPos = 0;
								// Clearing this lap's times means the next lap only counts rivals
								// who pass a point in that lap; slot 0 keeps the finish time.
								for (int l = 1; l <= commonVariables._maxChkPoints; l++) {
										commonVariables._timePlayer[_num, l] = 0f;
								}
						}
				}
				commonVariables._lapPlayer[_num] = _currentLap;
				_nextChkPoint = GameObject.Find("chkPoint" + (_currentPos + 1));
		}
}
