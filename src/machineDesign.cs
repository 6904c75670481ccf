using UnityEngine;

public class machineDesign : MonoBehaviour {
		//what the design editor counts on the machine being designed
		public int _emitterNum;
		public int _moduleNum;
		public int _assistNum;
		//assist modules put on each key
		public int[] _astUsingKeySlot = new int[3];

		public buildMachine _buildMachine;
		public buildWeapon _buildWepL;
		public buildWeapon _buildWepR;
		public machineBuildingData _buildData;
		//the status panels it refreshes
		public machineBuilderUI _builderUI;
		private string _countedCode;
		private bool _buildComplete;

		//the builder starts at its base, on the main machine
		void Awake () {
				commonVariables._currentPlace = 2;
				commonVariables._asmCurrentBuildingIsMain = true;
				_buildMachine._partsCode = playerParameter._partsCodeMain;
				_buildWepL._partsCode = playerParameter._wepLCodeMain;
				_buildWepR._partsCode = playerParameter._wepRCodeMain;
				_buildData._colorCode = playerParameter._colorMain;
		}

		void Update () {
				//the modules of the current place's code: four characters a module (the machine's before "EDAL")
				string _code = commonVariables._currentPlace == 4 ? _buildWepL._partsCode : commonVariables._currentPlace == 5 ? _buildWepR._partsCode : _buildMachine._partsCode;
				if (_code != _countedCode) {
						_countedCode = _code;
						int _end = _code.IndexOf("EDAL");
						_moduleNum = (_end < 0 ? _code.Length : _end) / 4;
				}

				//a build has completed: refresh the status panel of the current place
				bool _complete = _buildMachine._isComplete && _buildWepL._isComplete && _buildWepR._isComplete;
				if (_complete && !_buildComplete) {
						if (commonVariables._currentPlace >= 4) {
								_builderUI.refreshRightUnderStatusWep();
						} else {
								_builderUI.refreshRightUnderStatus();
						}
				}
				_buildComplete = _complete;
		}

		//design the left (place 4) or right (place 5) weapon
		public void initBuildWeapon () {
				buildWeapon _wep = commonVariables._currentPlace == 4 ? _buildWepL : _buildWepR;
				_wep._rebuildSw = true;
		}

		//save what is being designed into the player's machine
		public void svCurrently () {
				bool _main = commonVariables._asmCurrentBuildingIsMain;
				if (commonVariables._currentPlace == 4) {
						if (_main) {
								playerParameter._wepLCodeMain = _buildWepL._partsCode;
						} else {
								playerParameter._wepLCodeSub = _buildWepL._partsCode;
						}
				} else if (commonVariables._currentPlace == 5) {
						if (_main) {
								playerParameter._wepRCodeMain = _buildWepR._partsCode;
						} else {
								playerParameter._wepRCodeSub = _buildWepR._partsCode;
						}
				} else if (_main) {
						playerParameter._partsCodeMain = _buildMachine._partsCode;
						playerParameter._colorMain = _buildData._colorCode;
				} else {
						playerParameter._partsCodeSub = _buildMachine._partsCode;
						playerParameter._colorSub = _buildData._colorCode;
				}
		}
}
