/*
 * Sets up a spawned machine as the local player's or a CPU's. It picks a player number and object
 * name, enters the machine in commonVariables._otherPlayers, and hands the driver flag to its
 * components. It then loads status from playerParameter or from the CPU level, and puts the
 * main-form codes into the three builders. Start runs this only for online CPU slots; any other
 * machine is set up only when initMachine is called.
 */
using UnityEngine;

public class machineInitialize : MonoBehaviour {
		public bool _isMine;
		//online CPU slot and its random number (racingSystem.loadMachineOnline)
		public int _onlineAInum;
		public int _onlineAIrnd;
		public buildMachine _buildMachine;
		public buildWeapon _buildWepL;
		public buildWeapon _buildWepR;
		/// <summary>
		/// Set by initMachine, so Start never sets up a machine a second time.
		/// </summary>
		private bool _initialized;

		void Start () {
				//CPU machines the master client made as scene objects
				if (!_initialized && _onlineAInum > 0) {
						initMachine();
				}
		}

		public void initMachine () {
				_initialized = true;
				machineStatus _status = GetComponent<machineStatus>();
				machineBuildingData _buildData = GetComponent<machineBuildingData>();
				autoCruise _cruise = GetComponent<autoCruise>();

				//number and register
				int _number;
				if (_isMine) {
						// The number comes from the nickname's first character minus one: a
						// nickname beginning with "3" gives 2. A name that does not begin with a
						// digit makes int.Parse throw.
						_number = PhotonNetwork.offlineMode ? 0 : int.Parse(PhotonNetwork.player.NickName.Substring(0, 1)) - 1;
						commonVariables._myPlayer = gameObject;
						name = _number + playerParameter._networkName;
				} else if (_onlineAInum > 0) {
						_number = _onlineAInum;
						// The "d2" format pads to two digits, so slot 2 with random number 7 is
						// named "2CPU-07".
						name = _number + "CPU-" + _onlineAIrnd.ToString("d2");
				} else {
						_number = 1;
						// Offline CPUs take the lowest free slot from 1 upward: with slots 1 and 2
						// taken this gives 3. With no free slot the index runs past the table and
						// throws.
						while (commonVariables._otherPlayers[_number] != null) {
								_number++;
						}
						name = _number + "CPU-0" + _number;
				}
				//offline the others are the other machines; online every machine is there
				if (!_isMine || !PhotonNetwork.offlineMode) {
						commonVariables._otherPlayers[_number] = gameObject;
				}
				_status._myNumber = _number;

				//hand on who drives it
				_cruise._isMine = _isMine;
				GetComponent<statusManagement>()._isMine = _isMine;
				GetComponent<lockonSystem>()._isMine = _isMine;
				GetComponent<attitudeControl>()._isMine = _isMine;
				GetComponent<chkPointReceiver>()._isMine = _isMine;
				foreach (weaponSystem _wep in GetComponentsInChildren<weaponSystem>(true)) {
						_wep._isMine = _isMine;
				}
				GetComponent<movingPlayer>().enabled = _isMine;
				// The local machine is driven by movingPlayer; CPUs use auto-cruise and
				// autoWeaponControl instead.
				_cruise._enebledAutocruise = !_isMine;
				foreach (autoWeaponControl _awc in GetComponentsInChildren<autoWeaponControl>(true)) {
						_awc.enabled = !_isMine;
				}

				if (_isMine) {
						//the player's machine
						_status._maxWeight = playerParameter._maxWeight;
						_status._currentWeight = playerParameter._currentWeight;
						_status._maxHealth = playerParameter._maxHealth;
						_status._maxEnergy = playerParameter._maxEnergy;
						_status._defaultGenerator = playerParameter._defaultGenerator;
						_status._thrust = playerParameter._thrust;
						_status._boostForce = playerParameter._boostForce;
						_status._sideBoostForce = playerParameter._sideBoostForce;
						_status._corneringForce = playerParameter._corneringForce;
						_status._processingSpeed = playerParameter._processingSpeed;
						_status._lockonRange = playerParameter._lockonRange;
						_status._absorbEnergy = playerParameter._absorbEnergy;

						_buildData._partsCodeMain = playerParameter._partsCodeMain;
						_buildData._partsCodeSub = playerParameter._partsCodeSub;
						_buildData._wepLCodeMain = playerParameter._wepLCodeMain;
						_buildData._wepLCodeSub = playerParameter._wepLCodeSub;
						_buildData._wepRCodeMain = playerParameter._wepRCodeMain;
						_buildData._wepRCodeSub = playerParameter._wepRCodeSub;
						_buildData._colorMain = playerParameter._colorMain;
						_buildData._colorSub = playerParameter._colorSub;
				} else {
						//CPU strength from the class level of the race
						float _lv = commonVariables._singleSelectLv;
						// Level 4 gives an aiMaster level of 12. The character is 1 + (number +
						// random) % 4, so number 2 with random 7 gives 2, within 1 to 4.
						GetComponent<aiMaster>()._cpuLevel = 10f + _lv * 0.5f;
						_cruise._cpuLevel = _lv;
						_cruise._pAiCharacter = 1 + (_number + _onlineAIrnd) % 4;
						_cruise._pUseOverride = true;
				}
				_status._currentEnergy = _status._maxEnergy;
				_status._maxHealthSub = _status._maxHealth;
				//the sub form's assist counts (the main form's are set by the modules themselves)
				foreach (assistSystem _ast in GetComponentsInChildren<assistSystem>(true)) {
						// _usingKeyNum runs 1 to 3 and indexes the three-slot array 0 to 2.
						_status._astRemainingSub[_ast._usingKeyNum - 1] = _ast._usableNum;
				}
				_status.setStatusBackup(true);
				_status.setStatusBackup(false);
				_status.statusLoader();
				// After statusLoader, the player's health and energy are copied back into
				// playerParameter and the gauge is cleared.
				if (_isMine) {
						playerParameter._maxHealth = _status._maxHealth;
						playerParameter._currentHealth = _status._currentHealth;
						playerParameter._currentEnergy = _status._currentEnergy;
						playerParameter._currentOrGage = 0f;
				}

				//weapons and builds
				foreach (weaponSystem _wep in GetComponentsInChildren<weaponSystem>(true)) {
						_wep.startSetParam();
				}
				// The builders take the main form, and the applied color is the main color.
				_buildMachine._partsCode = _buildData._partsCodeMain;
				_buildWepL._partsCode = _buildData._wepLCodeMain;
				_buildWepR._partsCode = _buildData._wepRCodeMain;
				_buildData._colorCode = _buildData._colorMain;
		}
}
