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

		//the builder starts at its base
		void Awake () {
				commonVariables._currentPlace = 2;
		}

		//design the left (place 4) or right (place 5) weapon: four characters of its code a module
		public void initBuildWeapon () {
				buildWeapon _wep = commonVariables._currentPlace == 4 ? _buildWepL : _buildWepR;
				_moduleNum = _wep._partsCode.Length / 4;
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
