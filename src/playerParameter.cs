/*
 * Keeps the player's profile, records, machine codes and stats, status-panel values and
 * weapon-design values in static fields shared across scenes. The static constructor fills a
 * starter machine on first use, and deletePlayerData restores those values and wipes PlayerPrefs.
 * The unlock checks write a flag to SaveData when their condition holds. Records go to and from
 * SaveData as integers, and the last machine's codes and names are saved to PlayerPrefs.
 */
using UnityEngine;

public static class playerParameter {
		//PLAYER
		public static string _networkName;
		public static string _steamID;
		public static int _currentGrade;
		public static int _currentMoney;
		public static int _currentRating;

		//RECORDS
		public static int _acvBreakCount;
		public static float _acvMaxSpeed;
		public static float _acvDesignPastTime;

		//MACHINE
		public static string _machineNameMain;
		public static string _machineNameSub;
		public static string _partsCodeMain;
		public static string _partsCodeSub;
		public static string _wepLCodeMain;
		public static string _wepLCodeSub;
		public static string _wepRCodeMain;
		public static string _wepRCodeSub;
		public static string _colorMain;
		public static string _colorSub;

		public static float _maxWeight;
		public static float _currentWeight;
		public static int _maxHealth;
		public static int _currentHealth;
		public static float _maxEnergy;
		public static float _currentEnergy;
		public static float _currentOrGage;
		public static float _defaultGenerator;
		public static float _thrust;
		public static float _boostForce;
		public static float _sideBoostForce;
		public static float _corneringForce;
		public static float _maxSpeed;
		public static float _processingSpeed;
		public static float _lockonRange;
		public static float _absorbEnergy;

		//machine status panel
		public static float _acceleration;
		public static float _cornerring;
		public static float _energyRecharge;
		public static float _boostAccel;
		public static float _boostConsume;
		public static float _sideBoostAccel;
		public static float _sideBoostConsume;

		//what the part under the cursor adds
		public static int _addMaxHealth;
		public static float _addMaxWeight;
		public static float _addCurrentWeight;
		public static float _addMaxSpeed;
		public static float _addAcceleration;
		public static float _addCorneringForce;
		public static float _addCornerring;
		public static float _addBoostAccel;
		public static float _addBoostConsume;
		public static float _addBoostForce;
		public static float _addSideBoostAccel;
		public static float _addSideBoostConsume;
		public static float _addSideBoostForce;
		public static float _addMaxEnergy;
		public static float _addDefaultGenerator;
		public static float _addLockonRange;
		public static float _addProcessingSpeed;
		public static float _addEnergyRecharge;
		public static float _addThrust;
		public static float _addAbsorbEnergy;

		//WEAPON being designed
		public static string _wName;
		public static float _wWeightL;
		public static float _wWeightR;
		public static float _wShield;
		public static int _wType;
		public static int _wHomingType;
		public static float _wBasePow;
		public static float _wPowCoe;
		public static float _wPow;
		public static float _wBaseSpd;
		public static float _wSpdCoe;
		public static float _wSpd;
		public static float _wGeneration;
		public static float _wUsage;
		public static float _wBaseCooling;
		public static float _wHeat;
		public static float _wHeatCoe;
		public static float _wCapacity;
		public static float _wFireUsage;
		public static float _wFireHeat;
		public static float _wRecharge;
		public static float _wCooling;
		public static float _wBaseTime;
		public static float _wTimeCoe;
		public static float _wTime;
		public static float _wBaseBulletSize;
		public static float _wBulletSize;
		public static float _wBaseBulletWeight;
		public static float _wWeightCoe;
		public static float _wBulletWeight;

		public static float _wAddWeight;
		public static float _wAddShield;
		public static float _wAddBasePow;
		public static float _wAddPowCoe;
		public static float _wAddPow;
		public static float _wAddBaseSpd;
		public static float _wAddSpdCoe;
		public static float _wAddSpd;
		public static float _wAddGeneration;
		public static float _wAddUsage;
		public static float _wAddBaseCooling;
		public static float _wAddHeat;
		public static float _wAddCapacity;
		public static float _wAddFireUsage;
		public static float _wAddFireHeat;
		public static float _wAddRecharge;
		public static float _wAddCooling;
		public static float _wAddBaseTime;
		public static float _wAddTimeCoe;
		public static float _wAddTime;
		public static float _wAddBaseBulletSize;
		public static float _wAddBulletSize;
		public static float _wAddBaseBulletWeight;
		public static float _wAddWeightCoe;
		public static float _wAddBulletWeight;
		public static float _wAddBulletImpact;
		public static int _wAddHomingHalf;
		public static int _wAddHomingFull;

		/// <summary>
		/// Runs before the first access to any field, so the starter machine is in place before any
		/// scene reads it.
		/// </summary>
		static playerParameter () {
				setStarterValues();
		}

		//a working starter machine (machineStatus's defaults where they share a name)
		static void setStarterValues () {
				_networkName = "ARTIST";
				_steamID = "0";
				_currentGrade = 1;
				_currentMoney = 0;
				_currentRating = 1000;
				_acvBreakCount = 0;
				_acvMaxSpeed = 0f;
				_acvDesignPastTime = 0f;

				_machineNameMain = "STARTER";
				_machineNameSub = "STARTER SUB";
				// Parts codes are four-character modules ending in "EDAL". machineDesign counts 16
				// characters before the marker, which gives 4 modules. The sub form differs only
				// in its last module.
				_partsCodeMain = "0001000200030004EDAL";
				_partsCodeSub = "0001000200030005EDAL";
				// Weapon codes carry no "EDAL", so machineDesign counts their full length: 8 / 4 =
				// 2 modules.
				_wepLCodeMain = "10011002";
				_wepLCodeSub = "10011002";
				_wepRCodeMain = "10011003";
				_wepRCodeSub = "10011003";
				_colorMain = "#3E3E3E";
				_colorSub = "#F8F8F8";

				// The starter's current weight of 9000 sits under its maximum of 12000.
				_maxWeight = 12000f;
				_currentWeight = 9000f;
				_maxHealth = 20000;
				_currentHealth = 20000;
				_maxEnergy = 500f;
				_currentEnergy = 500f;
				_currentOrGage = 0f;
				_defaultGenerator = 100f;
				_thrust = 200f;
				_boostForce = 1000f;
				_sideBoostForce = 1000f;
				_corneringForce = 500f;
				_maxSpeed = 150f;
				_processingSpeed = 120f;
				_lockonRange = 370f;
				_absorbEnergy = 0f;

				// Only part of the weapon fields are set here. _wSpd, _wRecharge and others, the
				// panel fields and every _add field are not touched, so deletePlayerData leaves
				// their current values in place.
				_wName = string.Empty;
				_wWeightL = 1500f;
				_wWeightR = 1500f;
				_wShield = 1000f;
				_wType = 0;
				_wHomingType = 0;
				_wBasePow = 1000f;
				_wPowCoe = 0f;
				_wPow = 1000f;
				_wFireUsage = 100f;
				_wFireHeat = 50f;
				_wBaseSpd = 200f;
				_wSpdCoe = 0f;
				_wGeneration = 100f;
				_wUsage = 10f;
				_wBaseCooling = 100f;
				_wHeat = 10f;
				_wHeatCoe = 0.05f;
				_wCapacity = 300f;
				_wBaseTime = 2f;
				_wTimeCoe = 0f;
				_wBaseBulletSize = 1f;
				_wBaseBulletWeight = 10f;
				_wWeightCoe = 0f;
		}

		//grand-prix classes (3 a grade) or all race classes (12 a grade) the artist grade makes playable
		public static int checkPlayableClass (bool isGrandPrix) {
				// Grade 2 unlocks 6 grand-prix classes or 24 race classes. Grade 0 unlocks none.
				if (isGrandPrix) {
						return _currentGrade * 3;
				}
				return _currentGrade * 12;
		}

		public static bool checkSecretParts01 () {
				// Fifty or more recorded breaks unlocks the first secret parts.
				return unlock(_acvBreakCount >= 50, "secret01");
		}

		public static bool checkSecretParts02 () {
				return unlock(_acvMaxSpeed >= 500f, "secret02");
		}

		public static bool checkExrace () {
				return unlock(_currentGrade >= 10, "exrace");
		}

		/// <summary>
		/// Writes the flag only when the condition holds and never writes 0, so a failed check
		/// leaves an earlier unlock in SaveData.
		/// </summary>
		static bool unlock (bool holds, string key) {
				if (holds) {
						SaveData.SetInt(key, 1);
				}
				return holds;
		}

		public static void loadAcvData () {
				_acvBreakCount = SaveData.GetInt("acvBreakCount", _acvBreakCount);
				// The current value is passed as the second argument. Speeds and times are kept as
				// integers, so 512.6 is saved as 513 and a save followed by a load drops the
				// fraction.
				_acvMaxSpeed = SaveData.GetInt("acvMaxSpeed", Mathf.RoundToInt(_acvMaxSpeed));
				_acvDesignPastTime = SaveData.GetInt("acvDesignPastTime", Mathf.RoundToInt(_acvDesignPastTime));
		}

		public static void saveAcvData () {
				SaveData.SetInt("acvBreakCount", _acvBreakCount);
				SaveData.SetInt("acvMaxSpeed", Mathf.RoundToInt(_acvMaxSpeed));
				SaveData.SetInt("acvDesignPastTime", Mathf.RoundToInt(_acvDesignPastTime));
		}

		public static void deletePlayerData () {
				setStarterValues();
				// DeleteAll clears every PlayerPrefs key, including the machine stored by
				// saveLastPlayerMachine. The static fields go back to the starter values first.
				PlayerPrefs.DeleteAll();
		}

		public static void saveLastPlayerMachine () {
				// Stores only codes, colors and names. Stats such as health and thrust are not
				// saved here.
				PlayerPrefs.SetString("partsCodeMain", _partsCodeMain);
				PlayerPrefs.SetString("partsCodeSub", _partsCodeSub);
				PlayerPrefs.SetString("wepLCodeMain", _wepLCodeMain);
				PlayerPrefs.SetString("wepLCodeSub", _wepLCodeSub);
				PlayerPrefs.SetString("wepRCodeMain", _wepRCodeMain);
				PlayerPrefs.SetString("wepRCodeSub", _wepRCodeSub);
				PlayerPrefs.SetString("colorMain", _colorMain);
				PlayerPrefs.SetString("colorSub", _colorSub);
				PlayerPrefs.SetString("machineNameMain", _machineNameMain);
				PlayerPrefs.SetString("machineNameSub", _machineNameSub);
		}
}
