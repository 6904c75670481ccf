/*
 * Drives the local player's machine. Update reads pad and keyboard input into boost, side-boost,
 * steering, brake, override and turn-around state, spends and regenerates energy, and mirrors that
 * state into commonVariables and machineStatus. FixedUpdate turns that state into rigidbody forces
 * and torque. Every 0.5 s Update recomputes mass, energy recovery, top speed and the acceleration,
 * cornering and boost figures from weight and force stats, so these start at zero until the first
 * recompute. In the final race phase the component freezes the rigidbody, mutes its loops and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class movingPlayer : MonoBehaviour
{
    public machineStatus _machineStatus;

    public Rigidbody myRigid;

    float calcTimer;
    float _weightCoe;
    float _energyRecovery;
    float _acceleration;
    float _cornering;
    float _boostAcceleration;
    float _boostConsumption;
    /// <summary>
    /// Boost ramp from 0 to 1, filled over one second once boost has been held for 0.3 s. It
    /// multiplies the boost force.
    /// </summary>
    float _bstAccelTimer;
    /// <summary>
    /// Seconds boost has been held. A value of 0 marks the first frame of a press, which plays the
    /// start sound, and FixedUpdate waits until it passes 0.6 s.
    /// </summary>
    float _bstDelayTimer;
    /// <summary>
    /// Set when energy is 10 or less, or when dead without override. It is released 2 s later once
    /// energy is above 0.
    /// </summary>
    bool _bstLock;
    float _bstLockTimer;
    float _sideBoostAcceleration;
    float _sideBoostConsumption;
    /// <summary>
    /// Seconds side-boost has been held. Once it passes 0.07 s, _sideBstLock stops both the impulse
    /// and the energy drain until the button is released, so each press gives one short burst.
    /// </summary>
    float _sideBstLockTimer;
    bool _sideBstLock;

    float _xAxis;
    float _yAxis;
    bool _boostBtn;
    bool _sideBoostBtn;
    float _xAxis2;
    float _whichLR;
    bool isTurned;
    bool isTurnStart;


    public GameObject _playerModelBase;
    public GameObject _playerModelInner;
    float _xAxis2tmp;
    float _xAxis2chkTimer;
    /// <summary>
    /// Current turn-around angle in degrees, eased toward past-the-end targets during a turn.
    /// </summary>
    float _turnTmp;


    float _orStartTimer;

    public battleSoundsController _sound;
    /// <summary>
    /// Set by FixedUpdate when health is gone without override. It skips all drive forces on the
    /// following physics step.
    /// </summary>
    bool _breakingMe;

    public statusManagement _sManage;

    public GameObject _backCam;
    public Text debugText;

    /// <summary>
    /// Debug boost mode toggled with F2. It fixes boost acceleration at 400 with no energy cost on
    /// each recompute.
    /// </summary>
    bool _superMode;

	void Start ()
    {
        calcTimer = 0f;
        _bstAccelTimer = 0f;
        _bstDelayTimer = 0f;
        _bstLock = false;
        _bstLockTimer = 0f;
        
        _sideBstLock = false;
        _sideBstLockTimer = 0f;

        _boostBtn = false;
        _sideBoostBtn = false;

        _xAxis2tmp = 0f;
        _xAxis2chkTimer = 0f;

        isTurnStart = false;
        _turnTmp = 0f;

        _orStartTimer = 0f;
    }

    void Update ()
    {
        calcTimer += Time.deltaTime;
        if(calcTimer > 0.5f)
        {
            calcTimer = 0f;
            // Total weight drives every figure below. With the defaults it is 13000, which gives a
            // rigidbody mass of 1300.
            float _tmpWeight = _machineStatus._currentWeight + _machineStatus._wepLweight + _machineStatus._wepRweight;
            myRigid.mass = _tmpWeight / 10f;

            // Equals 1 at max weight and grows as the machine gets lighter. For example, 13000 /
            // 12000 gives about 0.917.
            _weightCoe = 2f - _tmpWeight / _machineStatus._maxWeight;

            // The log terms reward a light machine and a strong generator. With a coefficient of
            // 0.917 and a generator of 100, the result is about −11.3 + 104.6 ≈ 93 energy per
            // second. Any amount above 150 is halved, so 190 becomes 170.
            _energyRecovery = (Mathf.Log10(_weightCoe) * 300f) + (Mathf.Log10(_machineStatus._defaultGenerator / 19f) * 145f);
            if(_energyRecovery > 150f)
            {
                _energyRecovery = 150f + ((_energyRecovery - 150f) * 0.5f);
            }

            // With thrust 2000 and weight 13000, log10(600 / 26000 × 1200) × 250 ≈ 361. The excess
            // over 180 is halved, which gives about 270. The floor is 50.
            _machineStatus._maxSpeed = Mathf.Log10((_machineStatus._thrust * 0.3f) / (_tmpWeight * 2f) * 1200f) * 250f;
            if(_machineStatus._maxSpeed < 50f)
            {
                _machineStatus._maxSpeed = 50f;
            }
            if(_machineStatus._maxSpeed > 180f)
            {
                _machineStatus._maxSpeed = 180f + ((_machineStatus._maxSpeed - 180f) * 0.5f);
            }


            // Log10 applies only to the thrust ratio, and the result is then scaled by 200 /
            // weight × 9000. With thrust 2000 and weight 13000 this gives about 158 + 28.8 ≈ 187,
            // with a floor of 30.
            _acceleration = Mathf.Log10(_machineStatus._thrust * 90f / _tmpWeight) * 200f / _tmpWeight * 9000f + Mathf.Log10(_tmpWeight) * 7f;
            if(_acceleration < 30f)
            {
                _acceleration = 30f;
            }
            // With a cornering force of 500 and weight 13000, log10(2.31) × 2.15 ≈ 0.78. A weak
            // enough force would make it negative, so it is floored at 0.
            _cornering = Mathf.Log10((_machineStatus._corneringForce * 0.1f) / (_tmpWeight * 2f) * 1200f) * 2.15f;
            if(_cornering < 0f)
            {
                _cornering = 0f;
            }

            // Rank 1 gives a factor of 1.0 and each further rank adds 0.1. With a boost force of
            // 1000 at rank 1: (log10(150) − 1.4) × 235 − 35.1 ≈ 147. The result is kept at 30 or
            // above, and any excess over 170 is halved.
            float _rankCoe = _machineStatus._currentRank * 0.1f + 0.9f;
            _boostAcceleration = (Mathf.Log10(_machineStatus._boostForce * 0.15f * _rankCoe) - 1.4f) * 235f - _tmpWeight * 0.0027f;
            if(_boostAcceleration < 30f)
            {
                _boostAcceleration = 30f;
            }
            if(_boostAcceleration > 170f)
            {
                _boostAcceleration = 170f + ((_boostAcceleration - 170f) * 0.5f);
            }

            // Each rank lowers the factor by 0.1. At rank 1 the factor is 0.98, so a boost force
            // of 1000 costs about 314 energy per second.
            float _bcCoe = 1.08f - 0.1f * _machineStatus._currentRank;
            _boostConsumption = _machineStatus._boostForce * 0.32f * _bcCoe;

            // With a side force of 1000 and weight 13000, log10(3.85) × 750 ≈ 439, applied as an
            // impulse.
            _sideBoostAcceleration = Mathf.Log10((_machineStatus._sideBoostForce * 0.1f) / (_tmpWeight * 3f) * 1500f) * 750f;
            if (_sideBoostAcceleration < 0f)
            {
                _sideBoostAcceleration = 0f;
            }

            // Based on the main boost force. Energy is only drained for the first 0.07 s of a
            // press, so a boost force of 1000 costs about 147 energy per side-boost.
            _sideBoostConsumption = _machineStatus._boostForce * 2.1f;

            if (_superMode)
            {
                _boostAcceleration = 400f;
                _boostConsumption = 0f;
            }
        }

        // Copied before this frame's input is read, so machineStatus lags commonVariables by one
        // frame for axes and boost flags.
        _machineStatus._xAxis = commonVariables._xAxis;
        _machineStatus._yAxis = commonVariables._yAxis;
        _machineStatus._enabledSbst = commonVariables._enabledSbst;
        _machineStatus._enabledBst = commonVariables._enabledBst;
        _machineStatus._enabledOverride = commonVariables._enabledOverride;

        if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.START || commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING)
        {
            if (!commonVariables._goalMe)
            {
                // F3 switches time scale between 1 and 0.3.
                if (config._usingDebug)
                {
                    if (Input.GetKeyDown(KeyCode.F2))
                    {
                        _superMode = !_superMode;
                    }
                    if (Input.GetKeyDown(KeyCode.F3))
                    {
                        if(Time.timeScale <= 0.3f)
                        {
                            Time.timeScale = 1f;
                        }
                        else
                        {
                            Time.timeScale = 0.3f;
                        }
                        
                    }
                }

                float _tmpSbstLT = Input.GetAxis("sideBoost(trigger)");
                float _tmpBstLT = Input.GetAxis("boost(trigger)");

                // The OR applies to the whole condition, so boost is held whenever override is on,
                // whatever the input. Without override it needs W, the button or the trigger past
                // 0.6, and no turn, boost lock or status lock.
                if (
                    (Input.GetButton("boost(button)") || Input.GetKey(KeyCode.W) || _tmpBstLT > 0.6f)
                    &&
                    (
                        !commonVariables._isTurned
                        && !_machineStatus._lockBst
                        && !_bstLock
                    )
                    || (commonVariables._enabledOverride)
                    )
                {
                    _boostBtn = true;
                    // The start sound and rumble fire only on the first frame of a press, and not
                    // while a boost error is active.
                    if (_bstDelayTimer == 0f && _sManage._errBstTimer == 0f)
                    {
                        _sound._bstStart.Play();
                        forcefeedbackManage._powOneshot += 0.5f;
                    }
                    _bstDelayTimer += Time.deltaTime;
                    if (_bstDelayTimer > 0.3f)
                    {
                        _bstAccelTimer += Time.deltaTime;
                    }

                    if (_bstAccelTimer > 1f)
                    {
                        _bstAccelTimer = 1f;
                    }
                }
                else
                {
                    _boostBtn = false;
                    _bstAccelTimer = 0f;
                    _bstDelayTimer = 0f;
                }
                // An active boost error cancels boost and resets both timers every frame, unless
                // override is on.
                if (!_machineStatus._enabledOverride)
                {
                    if (_sManage._errBstTimer > 0f)
                    {
                        _boostBtn = false;
                        _bstAccelTimer = 0f;
                        _bstDelayTimer = 0f;
                    }
                }

                if (Input.GetButton("sideBoost(button)") || _tmpSbstLT > 0.6f)
                {
                    if (!_machineStatus._lockBst)
                    {
                        _sideBoostBtn = true;

                        // The sound plays on the first frame of the press only.
                        if (_sideBstLockTimer == 0f)
                        {
                            _sound._sbstSnd.Play();
                            if (forcefeedbackManage._powOneshot < 0.9f)
                            {
                                // The rumble added shrinks as the current value grows: at 0 it
                                // adds 0.5, at 0.8 it adds 0.06, and at 0.9 or above it adds
                                // nothing.
                                forcefeedbackManage._powOneshot += 0.5f - forcefeedbackManage._powOneshot * 0.55f;
                            }
                        }
                        _sideBstLockTimer += Time.deltaTime;
                        if (_sideBstLockTimer > 0.07f && !_sideBstLock)
                        {
                            _sideBstLock = true;
                        }


                    }
                    else
                    {
                        _sideBoostBtn = false;
                        _sideBstLock = false;
                        _sideBstLockTimer = 0f;
                    }
                }
                else
                {
                    _sideBoostBtn = false;
                    _sideBstLock = false;
                    _sideBstLockTimer = 0f;
                }

                // The A and D keys replace the stick's horizontal value, and S forces full brake
                // input.
                _xAxis = Input.GetAxis("Lstick(Horizontal)");
                _yAxis = Input.GetAxis("Lstick(Vertical)");
                if (Input.GetKey(KeyCode.A))
                {
                    _xAxis = -1f;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    _xAxis = 1f;
                }

                if (Input.GetKey(KeyCode.S))
                {
                    _yAxis = -1f;
                }

                // While dead, the shared axes read zero. The local axes still feed FixedUpdate,
                // but cornering there is gated by health.
                if(_machineStatus._currentHealth <= 0)
                {
                    commonVariables._xAxis = 0f;
                    commonVariables._yAxis = 0f;
                }
                else
                {
                    commonVariables._xAxis = _xAxis;
                    commonVariables._yAxis = _yAxis;
                }


                // Scales only the shared brake input by speed squared, reaching full strength at a
                // speed of about 158. At speed 100 it is 0.4. The braking force itself uses the
                // local axis.
                float _brakeCoe = myRigid.velocity.sqrMagnitude * 0.00004f;
                if(_brakeCoe > 1f)
                {
                    _brakeCoe = 1f;
                }
                if(commonVariables._yAxis < 0f)
                {
                    commonVariables._yAxis *= _brakeCoe;
                }

                // Override can start only when the gauge is full, the machine is alive, nothing is
                // locked or in error, and no override is pending or active.
                if (Input.GetButtonDown("override")
                    && !commonVariables._preOverride
                    && !commonVariables._enabledOverride
                    && _machineStatus._currentHealth > 0
                    && !_machineStatus._lockBst
                    && _sManage._errOrTimer == 0f
                    && playerParameter._currentOrGage >= 100f)
                {
                    commonVariables._preOverride = true;
                    _machineStatus._animOr = true;
                    SoundManager.Instance.PlaySE(8);
                }

                // Override turns on 1.2 s after the press, and the pending flag clears at 2 s.
                // _enabledOverride is not cleared in this component.
                if (commonVariables._preOverride)
                {
                    _orStartTimer += Time.deltaTime;
                    if (_orStartTimer > 2f)
                    {
                        _orStartTimer = 0f;
                        commonVariables._preOverride = false;
                    }
                    else if (_orStartTimer > 1.2f)
                    {
                        commonVariables._enabledOverride = true;
                    }
                }
            }
        }

        // Destroy takes effect at the end of the frame, so the rest of this Update still runs
        // once.
        if(commonVariables._cv_raceStatus == (int)tmpRaceStatus.FINALLY)
        {
            myRigid.isKinematic = true;
            _sound._bstLoop.volume = 0f;
            _sound._cuizeSnd.volume = 0f;
            Destroy(this);
        }

        // Regenerates while below max and not shifting. The last step can overshoot max by one
        // frame's recovery.
        if(_machineStatus._maxEnergy > playerParameter._currentEnergy)
        {
            if (!_machineStatus._isShifting)
            {
                playerParameter._currentEnergy += Time.deltaTime * _energyRecovery;
            }
        }

        if (_boostBtn)
        {
            // && binds before ||, so this reads as energy at 10 or less, or dead without override.
            // Either case sets the boost lock.
            if(playerParameter._currentEnergy <= 10f || playerParameter._currentHealth <= 0 && !_machineStatus._enabledOverride)
            {
                _boostBtn = false;
                _bstLock = true;
            }
            else
            {
                if (!_bstLock)
                {
                    // Override boosts without spending energy.
                    if (!commonVariables._enabledOverride)
                    {
                        playerParameter._currentEnergy -= _boostConsumption * Time.deltaTime;
                        if (playerParameter._currentEnergy < 0f)
                        {
                            playerParameter._currentEnergy = 0f;
                        }
                    }


                }
                else
                {
                    _boostBtn = false;
                }
            }
			
        }
        commonVariables._enabledBst = _boostBtn;

        if (_sideBoostBtn)
        {
            // Side-boost needs more than 10% of max energy. With a max of 500, that means more
            // than 50.
            if(playerParameter._currentEnergy <= _machineStatus._maxEnergy*0.1f || playerParameter._currentHealth <= 0 && !_machineStatus._enabledOverride)
            {
                _sideBoostBtn = false;
                _sideBstLock = true;
            }
            else
            {
                if (!_sideBstLock)
                {
                    if (!commonVariables._enabledOverride)
                    {
                        playerParameter._currentEnergy -= _sideBoostConsumption * Time.deltaTime;
                        if (playerParameter._currentEnergy < 0f)
                        {
                            playerParameter._currentEnergy = 0f;
                        }
                    }


                }
                else
                {
                    _sideBoostBtn = false;
                }
            }
			
        }
        // Mathf.Sign returns 1 for 0, so with no stick input the side direction is right.
        commonVariables._sbstLR = Mathf.Sign(_xAxis);
        _machineStatus._sbstLR = commonVariables._sbstLR;
        commonVariables._enabledSbst = _sideBoostBtn;

        if (_bstLock)
        {
            _bstLockTimer += Time.deltaTime;
            if (_bstLockTimer > 2f && playerParameter._currentEnergy > 0f)
            {
                _bstLockTimer = 0f;
                _bstLock = false;
            }
        }

        _xAxis2 = Input.GetAxis("Rstick(Horizontal)");

        if (_machineStatus._currentHealth <= 0 && !_machineStatus._enabledOverride)
        {
            _xAxis2 = 0f;
        }

        // Smooths the right stick toward its raw value at a rate of 6 per second. At 60 fps each
        // frame closes 10% of the remaining gap.
        commonVariables._xAxis2Delay += (_xAxis2 - commonVariables._xAxis2Delay) * 6 * Time.deltaTime;
        
        _machineStatus._xAxis2Delay = commonVariables._xAxis2Delay;

        // A press starts a turn in whichever direction isTurned currently says. The back camera is
        // shown when starting from unturned and hidden when turning back.
        if(Input.GetButtonDown("backDrive"))
        {
            isTurnStart = true;
            commonVariables._isTurnStart = isTurnStart;
            _whichLR = 1f;
            forcefeedbackManage._powOneshot += 0.4f;

            _backCam.SetActive(!commonVariables._isTurned);
            
        }

        if(isTurnStart)
        {
            if(!isTurned)
            {
                // The angle eases toward 184 rather than 180, because an exponential approach
                // never reaches its target. This way it crosses 178 in finite time and then snaps
                // the state to turned.
                if (_turnTmp >= 178f)
                {
                    isTurnStart = false;
                    isTurned = true;
                    commonVariables._isTurnStart = isTurnStart;
                    commonVariables._isTurned = true;
                    _xAxis2tmp = commonVariables._xAxis2Delay;
                }
                else
                {
                    _turnTmp += (184f - _turnTmp) * 5f * Time.deltaTime;
                    _playerModelBase.transform.localRotation = Quaternion.Euler(0f,_turnTmp*_whichLR, 0f);
                }
                
            }
            else
            {                
                if (_turnTmp <= 2f)
                {
                    isTurnStart = false;
                    isTurned = false;
                    commonVariables._isTurnStart = isTurnStart;
                    commonVariables._isTurned = false;
                    _xAxis2tmp = commonVariables._xAxis2Delay;
                }
                else
                {
                    // The return eases toward −4, so it crosses 2 and finishes.
                    _turnTmp += (-4f - _turnTmp) * 5f * Time.deltaTime;
                    _playerModelBase.transform.localRotation = Quaternion.Euler(0f, _turnTmp * _whichLR*-1f, 0f);
                }
            }
        }
        _machineStatus._isTurned = commonVariables._isTurned;
        _machineStatus._isTurnStart = commonVariables._isTurnStart;

        if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.FINALLY)
        {
            _playerModelBase.transform.localRotation = Quaternion.identity;
        }
		
		// Keeps the highest speed reached. At 500 or above it unlocks an achievement, which is
		// checked each time the record rises.
		if(commonVariables._currentVelocity > playerParameter._acvMaxSpeed)
		{
				playerParameter._acvMaxSpeed = commonVariables._currentVelocity;
				if(playerParameter._acvMaxSpeed >= 500)
				{
					SteamAchievements.UnlockAchievement("ACHIEVEMENT_12");
				}
		}
    }

    void FixedUpdate()
    {
        if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.START || commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING)
        {
            if (!commonVariables._goalMe)
            {

                if (!_breakingMe)
                {
                    // Drive and boost forces apply only when the stick is not pulled below −0.5. A
                    // harder pull is treated as braking further down.
                    if (_yAxis >= -0.5f)
                    {
                        if (!_boostBtn)
                        {
                            // Force is scaled by mass, so the resulting acceleration does not
                            // depend on weight. Cruise force stops at top speed.
                            if (_machineStatus._maxSpeed > commonVariables._currentVelocity)
                            {
                                myRigid.AddForce(transform.TransformDirection(Vector3.forward) * _acceleration * myRigid.mass * adjustValue._adj_acceleration);
                            }


                            _sound._cuizeSnd.volume = commonVariables._currentVelocity / 200f * (config._sSEvol * 0.1f);
                            _sound._bstLoop.volume = 0f;
                        }
                        else
                        {
                            float _speed = commonVariables._currentVelocity;
                            // Drag on boost grows with speed squared and is capped at half the
                            // boost force, which is 500 for a force of 1000.
                            float _slowDownCoe = _speed * _speed * adjustValue._adj_bstDecay;
                            if (_slowDownCoe > _machineStatus._boostForce / 2f)
                            {
                                _slowDownCoe = _machineStatus._boostForce / 2f;
                            }

                            // Boost force starts once boost has been held for 0.6 s. At that point
                            // the ramp is at 0.3, and it reaches full strength at 1.3 s.
                            if (_bstDelayTimer > 0.6f)
                            {
                                myRigid.AddForce(transform.TransformDirection(Vector3.forward) * (_boostAcceleration - _slowDownCoe) * myRigid.mass * adjustValue._adj_bstForce * _bstAccelTimer);
                            }
                            _sound._cuizeSnd.volume = 0f;
                            _sound._bstLoop.volume = _bstDelayTimer * (config._sSEvol * 0.1f);
                        }
                    }


                    // The impulse repeats on every physics step of the roughly 0.07 s before
                    // _sideBstLock is set.
                    if (!_sideBstLock)
                    {
                        if (_sideBoostBtn)
                        {
                            float _tmpSBLR = Mathf.Sign(_xAxis);
                            commonVariables._sbstLR = _tmpSBLR;
                            myRigid.AddForce(transform.TransformDirection(Vector3.right) * _sideBoostAcceleration * myRigid.mass * _tmpSBLR * adjustValue._adj_sideBstForce, ForceMode.Impulse);
                        }
                    }

                    float _tmpCCoe = 1f;
                    if (commonVariables._enabledOverride)
                    {
                        _tmpCCoe += 0.5f;
                    }
                    if (commonVariables._enabledOverride || _machineStatus._currentHealth > 0)
                    {
                        myRigid.AddTorque(transform.TransformDirection(Vector3.up) * _cornering * myRigid.mass * _xAxis * adjustValue._adj_cornering*_tmpCCoe);
                    }

                    if (_yAxis < -0.5f || commonVariables._jkrState == 1)
                    {
                        // Without the other state, strength is −yAxis: a stick at −1 gives 1 and
                        // −0.6 gives 0.6. When _jkrState is 1, braking is always full.
                        float _tmpBreaking = commonVariables._jkrState == 1 ? 1f : 1f - (1f + _yAxis);
                        {
                            myRigid.AddForce(-myRigid.velocity.normalized * 1000f * adjustValue._adf_brake * _tmpBreaking * _machineStatus._brakingCoe);
                            // _animBrake is used as an edge flag, so the sound and rumble fire
                            // once per braking start, scaled by speed.
                            if (!_machineStatus._animBrake)
                            {
                                _sound._brakeSnd.volume = commonVariables._currentVelocity / 300f * (config._sSEvol * 0.1f);
                                _sound._brakeSnd.Play();
                                forcefeedbackManage._powOneshot += commonVariables._currentVelocity * 0.002f;
                            }
                            _machineStatus._animBrake = true;

                            _sound._cuizeSnd.volume = commonVariables._currentVelocity / 200f * (config._sSEvol * 0.1f);
                            _sound._bstLoop.volume = 0f;
                        }
                    }
                    else
                    {
                        _machineStatus._animBrake = false;
                    }

                    // Under override, when not side-boosting, a force opposes sideways velocity.
                    // Drifting right at 2 units per second pushes left with 10000.
                    if (!_sideBstLock && !_sideBoostBtn)
                    {
                        if (_machineStatus._enabledOverride)
                        {
                            Vector3 _tmpVelo = transform.InverseTransformDirection(myRigid.velocity);
                            myRigid.AddForce(transform.TransformDirection(Vector3.left) * _tmpVelo.x* 5000f );

                        }

                    }
                }

                // While dead without override, velocity is zeroed every step and _breakingMe skips
                // drive forces on the next step.
                if (_machineStatus._currentHealth <= 0 && !commonVariables._enabledOverride)
                {
                    myRigid.velocity = Vector3.zero;
                    myRigid.angularVelocity = Vector3.zero;
                    _breakingMe = true;
                }
                else
                {
                    _breakingMe = false;
                }

            }
        }
        
	}
}
