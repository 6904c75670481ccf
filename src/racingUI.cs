using UnityEngine;

public class racingUI : MonoBehaviour {
		//1 = a machine broke, 2 = goal
		public static int _mesNumber;
		public static string _mesTargetName = string.Empty;

		public UILabel _countLabel;
		public UILabel _mesLabel;
		//the locked target's status (moreInfomationAstUI)
		public GameObject _moreInfo;
		private GameObject _moreInfoTarget;
		private float _timer;
		private float _mesTimer;

		void Start () {
				_mesNumber = 0;
		}

		void Update () {
				//start countdown: ready -> racing
				if (commonVariables._cv_raceStatus == 1) {
						_timer += Time.deltaTime;
						_countLabel.text = (3 - (int)_timer).ToString();
						if (_timer >= 3f) {
								_timer = 0f;
								_countLabel.text = "GO!";
								commonVariables._cv_raceStatus = 2;
						}
				//close after my goal: goal -> result
				} else if (commonVariables._cv_raceStatus == 3) {
						_timer += Time.deltaTime;
						if (_timer >= 5f) {
								_timer = 0f;
								commonVariables._cv_raceStatus = 4;
						}
				}

				if (commonVariables._lockTarget != _moreInfoTarget) {
						_moreInfoTarget = commonVariables._lockTarget;
						_moreInfo.SetActive(false);
						_moreInfo.SetActive(_moreInfoTarget != null);
				}

				if (_mesNumber == 1) {
						_mesLabel.text = "BREAK " + _mesTargetName;
				} else if (_mesNumber == 2) {
						_mesLabel.text = "FINISH";
				}
				if (_mesNumber > 0) {
						_mesTimer += Time.deltaTime;
						if (_mesTimer > 2f) {
								_mesTimer = 0f;
								_mesNumber = 0;
								_mesLabel.text = string.Empty;
						}
				}
		}
}
