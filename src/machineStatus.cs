/*
 * Holds one machine's stats and per-frame state as public fields, such as lock target and progress
 * from the lock-on scan and axis, boost, override and turn flags mirrored by the movement code.
 * Two snapshots of the tunable stats can be kept: setStatusBackup copies 17 values into a main or
 * a sub array, and getBackupStatus writes them back by the same indexes. The matching save must
 * therefore happen before a restore.
 */
using UnityEngine;

public class machineStatus : MonoBehaviour {

    /// <summary>
    /// Used by the movement code as the divisor of the weight coefficient, 2 − total weight / max
    /// weight. The defaults give 13000 / 12000, so the coefficient is about 0.917.
    /// </summary>
    public float _maxWeight = 12000f;
    public int _maxHealthSub;
    /// <summary>
    /// This value plus both weapon weights is the total weight. The movement code sets rigidbody
    /// mass to total weight / 10, which is 1300 with the defaults.
    /// </summary>
    public float _currentWeight = 10000f;
    public float _currentEnergy;
    public float _thrust;

    public float _wepLweight = 1500f;
    public float _wepRweight = 1500f;
    public int _maxHealth = 20000;
    /// <summary>
    /// Starts below max until statusLoader is called. At 0 or below, the machine is skipped by
    /// lock-on scans and loses drive force unless override is on.
    /// </summary>
    public int _currentHealth = 18000;
    public float _maxEnergy = 500f;
    public float _defaultGenerator = 100f;
    public float _boostForce = 1000f;
    public float _sideBoostForce = 1000f;
    public float _corneringForce = 500f;
    /// <summary>
    /// The movement code recomputes this every 0.5 s from thrust and total weight, so a value set
    /// here is replaced.
    /// </summary>
    public float _maxSpeed = 150f;
    public float _currentOrGage;
    public float _currentVelocity;
    /// <summary>
    /// Rate of lock progress for machines with _isMine false. The local player uses the value from
    /// playerParameter instead.
    /// </summary>
    public float _processingSpeed = 120f;
    /// <summary>
    /// Lock-on distance for machines with _isMine false.
    /// </summary>
    public float _lockonRange = 370f;

    public int _currentRank = 1;
    /// <summary>
    /// Mirrored from commonVariables each frame by the movement code. When true, the lock-on cone
    /// faces the local back axis.
    /// </summary>
    public bool _isTurned;
    public bool _isTurnStart;
    /// <summary>
    /// Doubles the lock progress rate, lets boost stay on and lets cornering continue at 0 health.
    /// </summary>
    public bool _enabledOverride;
    public float _sbstLR;
    public float _xAxis;
    public float _yAxis;
    public float _xAxisDelay;
    public float _xAxis2Delay;
    public float _yAxisDelay;
    public bool _enabledBst;
    public bool _enabledSbst;
    public GameObject _lockTarget;
    public float _lockProgress;
    /// <summary>
    /// Side cosine of the current lock candidate, between -0.6 and 0.6.
    /// </summary>
    public float _lockonAngle;
    /// <summary>
    /// Machine found behind by the rear test. It is set only on machines with _isMine false.
    /// </summary>
    public GameObject _lockTargetBehind;
    public float _lockTargetRange;
    public float _standbyTimerL;
    public float _standbyTimerR;
    public float _distanceToPlayer;
    public int _winPose;
    public bool _isShifting;
    public bool _currentyAutoDrive;
    public float _absorbEnergy;
    public int _errBst;
    public int _errDam;
    public int _errOr;
    public int[] _astRemaining = new int[3];
    public int[] _astRemainingSub = new int[3];
    public bool[] _currentlyUsingAst = new bool[3];

    public bool _jkrEnabled;

    /// <summary>
    /// Multiplier on braking force. It is part of both snapshots.
    /// </summary>
    public float _brakingCoe = 1f;

    public int _myNumber;

    public bool _colorRefreshSw;

    /// <summary>
    /// Stays null until setStatusBackup(true) runs, and the sub array stays null until
    /// setStatusBackup(false) runs.
    /// </summary>
    public float[] _rsParamBackupMain;
    public float[] _rsParamBackupSub;

    public bool _animBst;
    public bool _animReloadL;
    public bool _animReloadR;
    public bool _animFireL;
    public bool _animFireR;
    public bool _animKamaeL;
    public bool _animKamaeR;
    public bool _animOr;
    public bool _animBrake;
    public bool _animJkr;

    public myAnimControl _myAnim;

    public bool _lockBst;
    public bool _lockRwep;
    public bool _lockLwep;

    public int _isBldAtk;

    public aiMaster _aiMaster;

    public PhotonView _photonview;


    /// <summary>
    /// Refills current health to max. It does not touch energy or the other stats.
    /// </summary>
    public void statusLoader()
    {
        _currentHealth = _maxHealth;
    }

    /// <summary>
    /// Each call allocates a new 17-slot array, so a second save replaces the earlier snapshot
    /// instead of editing it. Current health is not part of the snapshot.
    /// </summary>
    public void setStatusBackup(bool isMain)
    {
        if (isMain)
        {
            _rsParamBackupMain = new float[17];

            _rsParamBackupMain[0] = _maxWeight;
            _rsParamBackupMain[1] = _currentWeight;
            _rsParamBackupMain[2] = _wepLweight;
            _rsParamBackupMain[3] = _wepRweight;
            _rsParamBackupMain[4] = _maxHealth;
            _rsParamBackupMain[5] = _maxEnergy;
            _rsParamBackupMain[6] = _currentEnergy;
            _rsParamBackupMain[7] = _defaultGenerator;
            _rsParamBackupMain[8] = _boostForce;
            _rsParamBackupMain[9] = _sideBoostForce;
            _rsParamBackupMain[10] = _corneringForce;
            _rsParamBackupMain[11] = _maxSpeed;
            _rsParamBackupMain[12] = _processingSpeed;
            _rsParamBackupMain[13] = _lockonRange;
            _rsParamBackupMain[14] = _absorbEnergy;
            _rsParamBackupMain[15] = _brakingCoe;
            _rsParamBackupMain[16] = _thrust;
        }
        else
        {
            _rsParamBackupSub = new float[17];

            _rsParamBackupSub[0] = _maxWeight;
            _rsParamBackupSub[1] = _currentWeight;
            _rsParamBackupSub[2] = _wepLweight;
            _rsParamBackupSub[3] = _wepRweight;
            _rsParamBackupSub[4] = _maxHealth;
            _rsParamBackupSub[5] = _maxEnergy;
            _rsParamBackupSub[6] = _currentEnergy;
            _rsParamBackupSub[7] = _defaultGenerator;
            _rsParamBackupSub[8] = _boostForce;
            _rsParamBackupSub[9] = _sideBoostForce;
            _rsParamBackupSub[10] = _corneringForce;
            _rsParamBackupSub[11] = _maxSpeed;
            _rsParamBackupSub[12] = _processingSpeed;
            _rsParamBackupSub[13] = _lockonRange;
            _rsParamBackupSub[14] = _absorbEnergy;
            _rsParamBackupSub[15] = _brakingCoe;
            _rsParamBackupSub[16] = _thrust;
        }
        
    }

    /// <summary>
    /// Slot 6 (current energy) is saved but not read back here, so current energy keeps its live
    /// value. Max health is rounded because the array holds floats: 20000.4 gives 20000. Restoring
    /// before the matching save dereferences a null array.
    /// </summary>
    public void getBackupStatus(bool isMain)
    {
        if (isMain)
        {
            _maxWeight = _rsParamBackupMain[0];
            _currentWeight = _rsParamBackupMain[1];
            _wepLweight = _rsParamBackupMain[2];
            _wepRweight = _rsParamBackupMain[3];
            _maxHealth = Mathf.RoundToInt(_rsParamBackupMain[4]);
            _maxEnergy = _rsParamBackupMain[5];
            _defaultGenerator = _rsParamBackupMain[7];
            _boostForce = _rsParamBackupMain[8];
            _sideBoostForce = _rsParamBackupMain[9];
            _corneringForce = _rsParamBackupMain[10];
            _maxSpeed = _rsParamBackupMain[11];
            _processingSpeed = _rsParamBackupMain[12];
            _lockonRange = _rsParamBackupMain[13];
            _absorbEnergy = _rsParamBackupMain[14];
            _brakingCoe = _rsParamBackupMain[15];
            _thrust = _rsParamBackupMain[16];
        }
        else
        {
            _maxWeight = _rsParamBackupSub[0];
            _currentWeight = _rsParamBackupSub[1];
            _wepLweight = _rsParamBackupSub[2];
            _wepRweight = _rsParamBackupSub[3];
            _maxHealth = Mathf.RoundToInt(_rsParamBackupSub[4]);
            _maxEnergy = _rsParamBackupSub[5];
            _defaultGenerator = _rsParamBackupSub[7];
            _boostForce = _rsParamBackupSub[8];
            _sideBoostForce = _rsParamBackupSub[9];
            _corneringForce = _rsParamBackupSub[10];
            _maxSpeed = _rsParamBackupSub[11];
            _processingSpeed = _rsParamBackupSub[12];
            _lockonRange = _rsParamBackupSub[13];
            _absorbEnergy = _rsParamBackupSub[14];
            _brakingCoe = _rsParamBackupSub[15];
            _thrust = _rsParamBackupSub[16];
        }
        
    }
}
