/*
 * Drives one racing machine around a looped list of course waypoints, as the player's machine when
 * _isMine is set or as a CPU opponent otherwise, by producing steering, throttle or brake, boost
 * and side-boost inputs. Start launches coroutines: getCoursePoints finds the waypoint container
 * and sets the starting indices, paramCalcPlayer or paramCalcCPU keep recomputing mass, speed,
 * acceleration, cornering and boost figures, and characterProcess adjusts CPU behaviour by
 * character type. Update advances the waypoint indices, handles resets to the route, derives the
 * inputs from the angle to the next waypoint and from raycasts, then publishes smoothed copies to
 * machineStatus, and for the player also to commonVariables. FixedUpdate reads the same fields and
 * turns them into forces and torque on the Rigidbody.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI; // Required when Using UI elements.

public class autoCruise : MonoBehaviour {

	/// <summary>
	/// Selects the player or CPU path: player energy is read from the static playerParameter and
	/// inputs are mirrored through commonVariables, while a CPU machine uses _machineStatus for
	/// both.
	/// </summary>
	public bool	_isMine		= false;
	/// <summary>
	/// Gates the input computation in Update and all forces in FixedUpdate; Update turns it on
	/// whenever commonVariables._goalMe is set.
	/// </summary>
	public bool _enebledAutocruise = true;
	public bool _pUseOverride = false;
	/// <summary>
	/// Waypoint index to start from; above 0 the machine is moved to that waypoint at height 50,
	/// facing the next one, so _startPosition + 1 must also be a valid index.
	/// </summary>
	public int _startPosition = 0;
	public chkPointReceiver	_chkPR;

	public Rigidbody	myRigid;
	public attitudeControl	_attitudeCtrl;
	private	autoCruiseTargetsContainer	_cruiseContainer;
	/// <summary>
	/// _currentPos is the waypoint counted as reached and _nextPos the one being steered toward;
	/// they are equal only right after a waypoint is passed, which makes Update pick a new target.
	/// </summary>
	private	int		_currentPos;
	private	int		_nextPos;
	private	int		_backPos;
	/// <summary>
	/// Last valid waypoint index; passing it wraps the next target to index 0.
	/// </summary>
	private	int		_maxPos;
	private	Transform _nextTargetOrigin;
	private	Transform _nextTarget;
	private	Vector3	_nextPosition;
	public	Transform	_lastTarget;
	private	Vector3	_posRnd;
	public	float	_pAccuracy	= 4f;
	public	LayerMask	_mask;
	public	machineStatus	_machineStatus;
	public	LayerMask	_trapMask;
	public	buildMachine	_buildMachine;

	/// <summary>
	/// 0 allows boosting, 1 only blocks the boost judge, 2 also forces full braking in Update
	/// unless speed is under the low-speed limit; set by characterProcess.
	/// </summary>
	private	int		_savingSpdLevel	= 0;

	private	float	_weightCoe;
	private	float	_energyRecovery;
	private	float	_acceleration;
	private	float	_cornering;
	private	float	_boostAcceleration;
	private	float	_boostConsumption;
	/// <summary>
	/// While true, the boost judge cannot press boost; it is released after 3.5 s counted only
	/// while boost is off.
	/// </summary>
	private	bool	_bstLock	= false;
	private	float	_bstAccelTimer	= 0f;
	/// <summary>
	/// Counts how long boost has been held; after 0.3 s _bstAccelTimer starts ramping up to 1, and
	/// FixedUpdate applies boost force only after 0.6 s.
	/// </summary>
	private	float	_bstDelayTimer	= 0f;
	private	float	_bstLockTimer	= 0.0f;
	private	float	_sideBoostAcceleration;
	private	float	_sideBoostConsumption;
	/// <summary>
	/// A side boost fires for 0.07 s, after which this lock holds for 1 s before another one is
	/// allowed.
	/// </summary>
	private	bool	_sideBstLock	= false;
	private	float	_sideBstLockTimer	= 0.0f;
	private	float	_currentDist;
	private	float	_backDist;
	private	float	_maxSpeed;
	private	float	_boostForce;

	/// <summary>
	/// _xAxis is steering in -1..1 and _yAxis is throttle, 0 to drive and -1 to brake; the _d
	/// fields are their smoothed copies and _LR is the side-boost direction, +1 right or -1 left.
	/// </summary>
	private	float	_xAxis;
	private	float	_yAxis;
	private	float	_xAxis_d;
	private	float	_yAxis_d;
	private	float	_LR;

	private	bool	_boostBtn;
	private	bool	_sideBoostBtn;

	/// <summary>
	/// Left wall distance minus right wall distance from the side raycasts; positive means the
	/// right wall is closer.
	/// </summary>
	private	float	_rayRatio	= 0.0f;
	/// <summary>
	/// Feeds the CPU _levelValue formula in paramCalcCPU, and a value of 2 or more enables the CPU
	/// turn-around behaviour.
	/// </summary>
	public	float	_cpuLevel	= 1.0f;
	/// <summary>
	/// Skill multiplier used on braking distance, cornering speed and CPU stats; fixed at 1.3 for
	/// the player.
	/// </summary>
	private	float	_levelValue;
	/// <summary>
	/// Energy thresholds in percent of maximum energy that must be stored before boost or side
	/// boost is pressed.
	/// </summary>
	public	float	_pBstEn		= 80f;
	public	float	_pBstPriority = 1.1f;
	public	float	_pSidebstEn	= 60f;
	public	GameObject	_playerModelBase;
	private float _turnTmp = 0f;
	private float	_turnTimer	= 0.0f;
	/// <summary>
	/// Scales both the braking-distance test and the cornering-brake test; course settings multiply
	/// it once at startup.
	/// </summary>
	public	float	_pBrake		= 0.9f;
	/// <summary>
	/// Character type read by characterProcess; 2, 3 and 4 have special behaviour, any other value
	/// has none.
	/// </summary>
	public	int	_pAiCharacter	= 1;

	public	battleSoundsController	_sound;
	/// <summary>
	/// Set by FixedUpdate while health is at or below 0 without override; it suppresses all thrust
	/// and the CPU override logic.
	/// </summary>
	private bool	_breakingMe	= false;
	public	statusManagement	_sManage;
	public	GameObject _rayStart;
	/// <summary>
	/// Lets other code request a reset to the route; Update clears it as soon as the reset is done.
	/// </summary>
	public bool	_forceReturnFlag = false;
	/// <summary>
	/// Seconds left of the post-reset freeze, during which velocity is zeroed every frame.
	/// </summary>
	private float	_returnLockTimer;

	//Declare this variable
	public Text debugText;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () {
		// The waypoint fields are only filled once this coroutine finishes, after at least ten
		// targets exist plus one more second.
		StartCoroutine(getCoursePoints());
		_sideBstLock = false;
		_sideBstLockTimer = 0.0f;
		_bstLock = false;
		_bstLockTimer = 0.0f;
		_bstAccelTimer = 0.0f;
		_bstDelayTimer = 0.0f;

		if (_isMine) {
			StartCoroutine(paramCalcPlayer ());
		} else {
			StartCoroutine(paramCalcCPU ());
			StartCoroutine(characterProcess ());
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () {
		// After the goal the machine is driven by this component regardless of owner.
		if (commonVariables._goalMe) {
			Debug.Log ("#_goalMe true");
			_enebledAutocruise = true;
		}

		// Destroy is deferred to the end of the frame, so the rest of this Update still runs once,
		// including the FINALLY cleanup further down.
		if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.FINALLY) {
			myRigid.isKinematic = true;
			_sound._bstLoop.volume = 0f;
			_sound._cuizeSnd.volume = 0f;
			Destroy (this);
		}

		if (commonVariables._cv_raceStatus >= (int)tmpRaceStatus.START) {
			// Picks the following waypoint once the current one is reached, wrapping after
			// _maxPos; with 40 targets, _maxPos is 39 and reaching 39 makes 0 the next target.
			if (_currentPos == _nextPos) {
				if (_currentPos == _maxPos) {
					_lastTarget = _nextTarget;
					_nextTarget = _cruiseContainer._cruiseTargets [0];
					_nextPos = 0;
				} else {
					_lastTarget = _nextTarget;
					_nextTarget = _cruiseContainer._cruiseTargets [_currentPos + 1];
					_nextPos = _currentPos + 1;
				}
				_posRnd = UnityEngine.Random.insideUnitSphere * _pAccuracy / _levelValue;
			}
			// The next waypoint counts as reached when the machine is nearer to it than to the
			// current one and within 100 units; for example 80 units ahead and 120 behind
			// advances.
			_currentDist = Vector3.Distance (transform.position, _nextTarget.position);
			_backDist = Vector3.Distance (transform.position, _cruiseContainer._cruiseTargets [_currentPos].position);
			if (_currentDist < _backDist && _currentDist < 100f) {
				_backPos = _currentPos;
				_currentPos = _nextPos;
			}

			// Resets on the player's return button, on straying more than 500 units from the next
			// waypoint, or on the external flag; && binds tighter than ||, so only the button test
			// needs _isMine.
			if (Input.GetButtonDown ("return") && _isMine || _currentDist > 500f || _forceReturnFlag) { // out of route ?
				_forceReturnFlag = false;
				transform.rotation = Quaternion.identity;
				// On course 4 the machine is put on the last waypoint with no lift and its up
				// vector flips with the lap: even laps use the waypoint's down direction. Other
				// courses drop it 10 units above.
				if (commonVariables._currentCourseNumber == 4) {
					if (_chkPR._currentLap % 2f == 0) {
						transform.position = new Vector3 (_lastTarget.position.x, _lastTarget.position.y, _lastTarget.position.z);
						transform.rotation = Quaternion.LookRotation (_nextTarget.position - transform.position, _lastTarget.transform.TransformDirection (-Vector3.up));
					} else {
						transform.position = new Vector3 (_lastTarget.position.x, _lastTarget.position.y, _lastTarget.position.z);
						transform.rotation = Quaternion.LookRotation (_nextTarget.position - transform.position, _lastTarget.transform.TransformDirection (Vector3.up));
					}
				} else {
					transform.position = new Vector3 (_lastTarget.position.x, _lastTarget.position.y +10f, _lastTarget.position.z);
					transform.rotation = Quaternion.LookRotation (_nextTarget.position - transform.position, _lastTarget.transform.TransformDirection (Vector3.up));
				}
				_returnLockTimer = 1.5f;
				if (_isMine) {
					vanishHex._forceHexEffect = true;
				}
			}
			// Counts down the freeze and clamps at 0 so the timer published to commonVariables
			// never goes negative.
			if (_returnLockTimer > 0f) {
				_returnLockTimer -= Time.deltaTime;
				myRigid.velocity = Vector3.zero;
				myRigid.angularVelocity = Vector3.zero;
				if (_returnLockTimer < 0f) {
					_returnLockTimer = 0f;
				}
			} 
			if (_isMine) {
				commonVariables._returnTimer = _returnLockTimer;
			}
		}

		if (commonVariables._cv_raceStatus >= (int)tmpRaceStatus.START && _enebledAutocruise) {
			float _dst = Vector3.Distance (transform.position, _cruiseContainer._cruiseTargets [_currentPos].position);
			float _radius = _dst / (_currentDist + _dst) + 0.3f;
			if (_radius < 0f) {
				_radius = 0f;
			}
			// The target point is refreshed only while the indices differ and is flattened to the
			// machine's height so steering stays horizontal; in a frame where a waypoint was just
			// passed, the previous point is kept.
			if (_currentPos != _nextPos) {
				int _cp1 = _nextPos + 1;
				if (_nextPos == _maxPos) {
					_cp1 = 0;
				}
				_nextPosition = _cruiseContainer._cruiseTargets [_nextPos].position;
				_nextPosition = new Vector3 (_nextPosition.x, transform.position.y, _nextPosition.z);
			}
			Vector3 _dirVector = transform.TransformDirection (Vector3.forward);
			Vector3 _dirVecRight = transform.TransformDirection (Vector3.right);
			Debug.DrawRay (_rayStart.transform.position, _dirVecRight*300f, Color.yellow);
			Vector3 _targetVec = _nextPosition - transform.position;
			Debug.DrawRay (_rayStart.transform.position, _targetVec.normalized*300f, Color.white);
			// Dot of the machine's right vector with the target direction in the XZ plane: 0 means
			// straight ahead or straight behind, positive means the target is to the right; a
			// target 30 degrees right gives 0.5.
			float _angle = Vector2.Dot( new Vector2( _dirVecRight.x, _dirVecRight.z), new Vector2( _targetVec.normalized.x, _targetVec.normalized.z));

			// Side rays reach 100 units on _mask, and a miss counts as 100, so with no walls
			// _rayRatio is 0.
			float[] _rayDist = new float[2];
			RaycastHit[] _hit = new RaycastHit[2];
			if (Physics.Raycast (_rayStart.transform.position, transform.TransformDirection (Vector3.left), out _hit [0], 100f, _mask.value)) {
				_rayDist [0] = _hit [0].distance;
			} else {
				_rayDist [0] = 100f;
			}
			if (Physics.Raycast (_rayStart.transform.position, transform.TransformDirection (-Vector3.left), out _hit [1], 100f, _mask.value)) {
				_rayDist [1] = _hit [1].distance;
			} else {
				_rayDist [1] = 100f;
			}
			_rayRatio = _rayDist [0] - _rayDist [1];

			float _foreDist;
			RaycastHit _hitF = new RaycastHit ();
			Vector3 _velDir;
			// Above speed 100 the forward probe follows the actual velocity, otherwise a slightly
			// raised forward direction; a miss counts as the full 800 units.
			if (_machineStatus._currentVelocity > 100) {
				_velDir = myRigid.velocity.normalized;
			} else {
				_velDir = transform.TransformDirection (new Vector3 (0f, 0.1f, 0.9f));
			}
			if (Physics.Raycast (_rayStart.transform.position, _velDir, out _hitF, 800f, _mask.value)) {
				_foreDist = _hitF.distance;
				Debug.DrawRay (_rayStart.transform.position, transform.TransformDirection (new Vector3 (0f, 0.1f, 0.9f)) * 800f, Color.yellow);
			} else {
				_foreDist = 800f;
				Debug.DrawRay (_rayStart.transform.position, transform.TransformDirection (new Vector3 (0f, 0.1f, 0.9f)) * 800f, Color.black);
			}
			// Steering is the signed square of the angle times 34, clamped below; it is only
			// updated when the side clearance does not argue against the turn (within 15 units),
			// otherwise the previous value is kept. An angle of 0.1 gives 0.34 and 0.2 gives 1.36,
			// which is clamped to 1.
			if (_angle < 0f) {	// Left turn
				if (_rayRatio > -15f) {
					_xAxis = _angle * _angle * Mathf.Sign (_angle) *34f;
				}
			} else {
				if (_rayRatio < 15f) {
					_xAxis = _angle * _angle * Mathf.Sign (_angle) *34f;
				}
			}

			if (_xAxis>1f) {
				_xAxis = 1f;
			} else if (_xAxis < -1f) {
				_xAxis = -1f;
			}
			float _crVel = _machineStatus._currentVelocity;

			// Stopping-distance estimate: mass 100 at speed 150 gives (15 + 150) / 1.3 ≈ 127; the
			// machine brakes when the free distance ahead times _levelValue is less than that
			// times _pBrake.
			float _currentDecceleration = ( myRigid.mass * _crVel / 1000 + _crVel ) / 1.3f;
			_yAxis = 0f;

			if (_savingSpdLevel == 2) {
				_yAxis = -1f;
			}
			if (_foreDist * _levelValue < _currentDecceleration * _pBrake) {
				_yAxis = -1f;
			}
			// Corner braking: with _pBrake 0.9 and _cornering 1.5, an angle above 0.2475 brakes
			// when speed exceeds 135 × _levelValue.
			if (Mathf.Abs (_angle) > 0.55f * _pBrake * ( 2f-_cornering) && _machineStatus._currentVelocity > _pBrake * _cornering * 100f * _levelValue) {
				_yAxis = -1f;
			}
			if (Mathf.Abs (_angle) > 0.75f) {
				_yAxis = -1f;
			}

			// Below this speed limit every brake request above is cancelled; mass 100 gives 190,
			// and the limit never drops below 30.
			float _cuLim = 200f - myRigid.mass * 0.1f;
			if (_cuLim < 30f) {
				_cuLim = 30f;
			}

			if (_crVel < _cuLim) {
				_yAxis = 0f;
			}

			//energy
			if (_isMine) {
				// Regeneration stops once energy reaches the maximum, though the last step can
				// pass it by one frame's gain.
				if (playerParameter._maxEnergy > playerParameter._currentEnergy) {
					playerParameter._currentEnergy += Time.deltaTime * _energyRecovery;
				}
			} else {
				if (_machineStatus._maxEnergy > _machineStatus._currentEnergy) {
					_machineStatus._currentEnergy += Time.deltaTime * _energyRecovery;
				}
			}

			//boost judge
			if (Mathf.Abs(_angle) < 0.3f * _pBstPriority && _yAxis >= 0f && _savingSpdLevel == 0) {	// boost
					if (_isMine) {
						if ( _pBstEn*0.01f*playerParameter._maxEnergy <= playerParameter._currentEnergy && !_bstLock) {
							_boostBtn = true;
						} else {
						}
					} else {
						if ( _pBstEn*0.01f*_machineStatus._maxEnergy <= _machineStatus._currentEnergy && !_bstLock) {
							_boostBtn = true;
						} else {
						}
					}
				} else {
					if ( !_machineStatus._enabledOverride) {
						_boostBtn = false;
					}
				}
			if (!_isMine) {
				// A CPU machine also boosts when _isBldAtk is positive and it holds more than 50
				// energy.
				if (!_bstLock && _machineStatus._currentEnergy > 50f && _machineStatus._isBldAtk > 0 && _yAxis >= 0f) {
					_boostBtn = true;
				} else {
					
				}
			}

			//override button cpu
			if (!_isMine && _pUseOverride && !_breakingMe && _sManage._errOrTimer == 0) {
				if (_machineStatus._currentOrGage >= 100f) {
					if (_boostBtn) {
						_machineStatus._enabledOverride = true;
					}
				} else if (_machineStatus._currentOrGage <= 0f) {
					_machineStatus._enabledOverride = false;
				}
				if (_machineStatus._enabledOverride) {
					_boostBtn = true;
				}
			}

			if (!_machineStatus._enabledOverride && _sManage._errBstTimer > 0f) {
				_boostBtn = false;
			}

			if (_machineStatus._isTurned) {
				_boostBtn = false;
			}
			//boost
			if (_boostBtn) {
				// The start sound plays only on the first boosted frame, because the delay timer
				// is 0 only then; releasing boost resets both timers.
				if (_bstDelayTimer == 0f) {
					_sound._bstStart.Play ();
				}
				_bstDelayTimer += Time.deltaTime;
				if (_bstDelayTimer > 0.3f) {	
					_bstAccelTimer += Time.deltaTime;
				}
				if (_bstAccelTimer > 1f) {
					_bstAccelTimer = 1f;
				}
				// Boost drains energy each frame unless override is on, and it is released below
				// 10% of maximum energy; the player checks the shared commonVariables override,
				// the CPU its own.
				if (_isMine) {
					if (playerParameter._maxEnergy * 0.1f > playerParameter._currentEnergy) {
						_boostBtn = false;
					}
					if (!commonVariables._enabledOverride) {
						playerParameter._currentEnergy -= _boostConsumption * Time.deltaTime;
					}
				} else {
					if (_machineStatus._maxEnergy * 0.1f > _machineStatus._currentEnergy && !_machineStatus._enabledOverride) {
						_boostBtn = false;
					}
					if (!_machineStatus._enabledOverride) {
						_machineStatus._currentEnergy -= _boostConsumption *Time.deltaTime;
					}
				}
			} else {
				_bstAccelTimer = 0f;
				_bstDelayTimer = 0f;
			}
			if (_bstLock && !_boostBtn) {
					_bstLockTimer += Time.deltaTime;
					if (_bstLockTimer > 3.5f) {
						_bstLockTimer = 0f;
						_bstLock = false;
					}
			}
			// A CPU of level 2 or higher turns its model around after 1 s of having only a target
			// behind, and turns back after 1 s when turned with no target in front or while
			// boosting; _turnTimer accumulates across both cases.
			if (!_machineStatus._isTurnStart && _cpuLevel >= 2 && !_isMine) {
				if (_machineStatus._lockTargetBehind != null && _machineStatus._lockTarget == null && !_boostBtn) {
					if (!_machineStatus._isTurned) {
						_turnTimer += Time.deltaTime;
						if (_turnTimer > 1f) {
							_turnTimer = 0f;
							_machineStatus._isTurnStart = true;
						}
					}
				} else if ((_machineStatus._lockTarget == null && _machineStatus._isTurned) || _boostBtn) {
					if (_machineStatus._isTurned) {
						_turnTimer += Time.deltaTime;
						if (_turnTimer > 1f) {
							_turnTimer = 0f;
							_machineStatus._isTurnStart = true;
						}
					}
				} else {
				}
			}
			if (_machineStatus._isTurnStart) {
				if (!_machineStatus._isTurned) {
					// The rotation eases toward 184 degrees and finishes at 178, handing the rear
					// target over as the front target; easing back aims at -4 and finishes at 2.
					// Aiming past the threshold lets the exponential approach reach it in finite
					// time.
					if (_turnTmp >= 178f) {
						_machineStatus._isTurnStart = false;
						_machineStatus._isTurned = true;
						_machineStatus._lockTarget = _machineStatus._lockTargetBehind;
						_machineStatus._lockTargetBehind = null;
					} else {
						_turnTmp += (184f - _turnTmp) * 5f * Time.deltaTime;
						_playerModelBase.transform.localRotation = Quaternion.Euler (0f, _turnTmp, 0f);
					}
				} else {
					if (_turnTmp <= 2f) {
						_machineStatus._isTurnStart = false;
						_machineStatus._isTurned = false;
					} else {
						_turnTmp += ( -4f - _turnTmp) * 5f * Time.deltaTime;
						_playerModelBase.transform.localRotation = Quaternion.Euler (0f, _turnTmp*-1f, 0f);
					}
				}
			}

			// When attitudeControl reports an off-ground hit, a side boost is queued toward the
			// side with more room; the direction is fixed only if none is pending, so it cannot
			// flip mid-boost.
			if ( _attitudeCtrl.gndOutHit && !_sideBstLock ) {
				if ( !_sideBoostBtn ) {
					_LR = Mathf.Sign( _rayRatio)*-1f;
				}

				if (_isMine) {
					if (_pSidebstEn*0.01f*playerParameter._maxEnergy <= playerParameter._currentEnergy) {
						_sideBoostBtn = true;
					}
				} else {
					if (_pSidebstEn*0.01f*_machineStatus._maxEnergy <= _machineStatus._currentEnergy) {
						_sideBoostBtn = true;
					}
				}
			}
			bool _hitMine = false;
			RaycastHit _hitMineRay = new RaycastHit ();
			// Probes 30 units ahead on _trapMask, and only a hit rigidbody heavier than 25
			// triggers the same dodge as above.
			if (Physics.Raycast (_rayStart.transform.position, transform.TransformDirection (new Vector3(0f, 0.1f, 0.9f)), out _hitMineRay, 30f, _trapMask.value)) {
				if (_hitMineRay.rigidbody.mass > 25) {
					_hitMine = true;
				}
			}
			if (_hitMine && !_sideBstLock ) {
				if ( !_sideBoostBtn ) {
					_LR = Mathf.Sign( _rayRatio)*-1f;
					
				}
				if (_pSidebstEn*0.01f*_machineStatus._maxEnergy <= _machineStatus._currentEnergy) {
					_sideBoostBtn = true;
				}
			}

			//LR boost
			if ( _sideBstLock ) {
				_sideBstLockTimer += Time.deltaTime;
				if ( _sideBstLockTimer > 1f ) {
					_sideBstLockTimer = 0.0f;
					_sideBstLock = false;
				}
			}
			else if ( _sideBoostBtn ) {
				// _sideBstLockTimer is 0 only on the first frame of a side boost, so the sound
				// plays once.
				if (_sideBstLockTimer == 0) {
					_sound._sbstSnd.Play ();
				}
				if (_isMine) {
					playerParameter._currentEnergy -= _sideBoostConsumption *Time.deltaTime;
				} else {
					if (!_machineStatus._enabledOverride) {
						_machineStatus._currentEnergy -= _sideBoostConsumption *Time.deltaTime;
					}
				}

				// After 0.07 s the boost ends and the lock starts; the VelocityChange force
				// removes part of the sideways velocity, for example 0.7 of it when
				// _sideBoostAcceleration is 500.
				if ( _sideBstLockTimer > 0.07f ) {
					_sideBstLockTimer = 0.0f;
					_sideBstLock = true;
					_sideBoostBtn = false;
					Vector3 _loc = transform.InverseTransformDirection (myRigid.velocity);
					myRigid.AddForce ( transform.TransformDirection( Vector3.left) * _loc.x * _sideBoostAcceleration * 0.0014f, ForceMode.VelocityChange );
				}
				_sideBstLockTimer += Time.deltaTime;
			}
		}

		if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.FINALLY) {
			// Also runs in the frame the component destroys itself, leaving the model upright and
			// the return timer at zero.
			_playerModelBase.transform.localRotation = Quaternion.identity;
			commonVariables._returnTimer = 0f;
		}

		if (_enebledAutocruise) {
			// Moves the smoothed axes 2 × deltaTime of the way toward the targets each frame,
			// about 1/30 of the gap at 60 fps.
			_xAxis_d += (_xAxis - _xAxis_d) * 2f * Time.deltaTime;
			_yAxis_d += ( _yAxis - _yAxis_d)* 2f * Time.deltaTime;

			if (_isMine) {
				commonVariables._xAxis = _xAxis_d;
				commonVariables._yAxis = _yAxis_d;
				commonVariables._sbstLR = _LR;
				commonVariables._enabledSbst = _sideBoostBtn;
				commonVariables._enabledBst = _boostBtn;
				_machineStatus._xAxis = commonVariables._xAxis;
				_machineStatus._yAxis = commonVariables._yAxis;
				_machineStatus._sbstLR = commonVariables._sbstLR;
				_machineStatus._enabledSbst = commonVariables._enabledSbst;
				_machineStatus._enabledBst = commonVariables._enabledBst;

			} else {
				_machineStatus._xAxis = _xAxis_d;
				_machineStatus._yAxis = _yAxis_d;
				_machineStatus._sbstLR = _LR;
				_machineStatus._enabledSbst = _sideBoostBtn;
				_machineStatus._enabledBst = _boostBtn;
			}
		}
	}

	private void FixedUpdate () {
		if (commonVariables._cv_raceStatus >= (int)tmpRaceStatus.START && _enebledAutocruise) {
			if ( !_breakingMe ) {
				// normal	ythrust
				if (_yAxis >= -0.5f) {	
					if ( !_boostBtn ) {
						if (_maxSpeed > _machineStatus._currentVelocity) {
							myRigid.AddForce (transform.TransformDirection(Vector3.forward) * _acceleration * myRigid.mass * adjustValue._adj_acceleration );
						}
						_sound._cuizeSnd.volume = _machineStatus._currentVelocity / 200f * (config._sSEvol * 0.1f);
						_sound._bstLoop.volume = 0f;
					} else {
						float _velDecay = _machineStatus._currentVelocity * _machineStatus._currentVelocity;
						_velDecay *= adjustValue._adj_bstDecay;
						if (_velDecay > _boostForce/2f) {
							_velDecay = _boostForce / 2f;
						}

						if (_bstDelayTimer > 0.6f) {
							// Boost force starts only after 0.6 s of holding and is scaled by the
							// 0..1 ramp in _bstAccelTimer.
							myRigid.AddForce (transform.TransformDirection (Vector3.forward) * ( _boostAcceleration - _velDecay) * myRigid.mass * adjustValue._adj_bstForce * _bstAccelTimer);
						}
						_sound._cuizeSnd.volume = 0f;
						_sound._bstLoop.volume = _bstDelayTimer*(config._sSEvol * 0.1f);
					}

				}
				// LR boost thrust
				if ( !_sideBstLock && _sideBoostBtn ) {
					// Applied as an impulse every physics step while a side boost is pending and
					// unlocked.
					myRigid.AddForce (transform.TransformDirection(Vector3.right) * _sideBoostAcceleration * myRigid.mass * _LR * adjustValue._adj_sideBstForce, ForceMode.Impulse );
				}
				//x
				float cDumper = 1f;
				if (_machineStatus._enabledOverride) {
					cDumper = 1.5f;
				}
				myRigid.AddTorque ( transform.TransformDirection(Vector3.up) * _cornering * myRigid.mass * _xAxis * adjustValue._adj_cornering * cDumper * 1.45f );

				if (_yAxis < -0.5f) {
					// With _yAxis at -1 this gives 1, the full brake strength; CPU braking is
					// stronger and also scales with _levelValue.
					float _brkVal = 1f - (1 + _yAxis);
					if (_isMine) {
						myRigid.AddForce (-myRigid.velocity.normalized * 1600f * adjustValue._adf_brake * _brkVal * _machineStatus._brakingCoe);
					} else {
						myRigid.AddForce (-myRigid.velocity.normalized * 1800f * adjustValue._adf_brake * _brkVal * _machineStatus._brakingCoe * _levelValue);
					}

					//animation
					if ( !_machineStatus._animBrake) {
						_sound._brakeSnd.volume = _machineStatus._currentVelocity/300f*(config._sSEvol * 0.1f);
						_sound._brakeSnd.Play();
					}
					_machineStatus._animBrake = true;

					//sound
					_sound._cuizeSnd.volume = _machineStatus._currentVelocity/200f*(config._sSEvol * 0.1f);

					_sound._bstLoop.volume = 0f;
				} else {
					_machineStatus._animBrake = false;
				}
				//Grip

				if (!_sideBstLock && !_sideBoostBtn) {
					// Grip cancels sideways velocity each step, except during a side boost so that
					// it is not undone.
					Vector3 _currentVelocity = transform.InverseTransformDirection (myRigid.velocity);
					myRigid.AddForce (transform.TransformDirection (Vector3.left) * _currentVelocity.x * 1100f, ForceMode.Impulse);
				}
				myRigid.angularVelocity *= 0.8f;
				// Walls closer than the 7-unit margin on one side push the machine away: a
				// positive ratio means the right wall is closer and pushes left.
				if (Mathf.Abs (_rayRatio) > 7) {
					myRigid.AddForce (transform.TransformDirection(Vector3.left) * (_rayRatio) * myRigid.mass * 3.2f);
				}
			}
			// While health is at or below 0 without override, the body is frozen and the next step
			// applies no thrust.
			if (_machineStatus._currentHealth <= 0 && !_machineStatus._enabledOverride) {
				myRigid.velocity = Vector3.zero;
				myRigid.angularVelocity = Vector3.zero;
				_breakingMe = true;
			} else {
				_breakingMe = false;
			}
		}
	}

	/// <summary>
	/// Characters.
	/// </summary>
	private IEnumerator characterProcess () {
		while(true){
			yield return new WaitForSeconds(0.2f);

			// Character 2 saves speed while a locked target is within 60% of lock-on range (level
			// 2, which brakes) or 80% (level 1), only before the final lap and while
			// _chkPR._currentPos is below 50.
			if (_pAiCharacter == 2) {	// brasiron
				float _dstLck = 9999f;
				if (_machineStatus._lockTarget != null) {
					_dstLck = Vector3.Distance (_machineStatus._lockTarget.transform.position, gameObject.transform.position);
				}
				if (_dstLck < _machineStatus._lockonRange *0.6f && _chkPR._currentLap < commonVariables._maxLap && _chkPR._currentPos < 50) {
					_savingSpdLevel = 2;
				} else if (_dstLck < _machineStatus._lockonRange *0.8f && _chkPR._currentLap < commonVariables._maxLap && _chkPR._currentPos < 50) {
					_savingSpdLevel = 1;
				} else {
					_savingSpdLevel = 0;
				}
			} else if (_pAiCharacter == 3 ) {	//  phane
				// Update recomputes _yAxis every frame while autocruise is on, so this brake
				// request lasts only until the next Update.
				if ( _chkPR._racingTime < 4f) {
					_yAxis = -1f;
				}
			}else if (_pAiCharacter == 4 ) {	// gael
				// Character 4 only blocks boosting, when a front target is within 35% of lock-on
				// range or a rear target within 60%.
				if (_machineStatus._lockTarget != null) {
					float _dstLckG = Vector3.Distance (_machineStatus._lockTarget.transform.position, gameObject.transform.position);
					if (_dstLckG < _machineStatus._lockonRange * 0.35f ) {
						_savingSpdLevel = 1;
					} else {
						_savingSpdLevel = 0;
					}
				} else if (_machineStatus._lockTargetBehind != null) {
					float _dstLck2G = Vector3.Distance (_machineStatus._lockTargetBehind.transform.position, gameObject.transform.position);
					if (_dstLck2G < _machineStatus._lockonRange *0.6f ) {
						_savingSpdLevel = 1;
					} else {
						_savingSpdLevel = 0;
					}
				}else {
					_savingSpdLevel = 0;
				}
			}
		}
	}

	/// <summary>
	/// calcPlayer.
	/// </summary>
	private IEnumerator paramCalcPlayer () {
		// Course multipliers are applied once, before the loop, on top of the inspector values.
		if (commonVariables._currentCourseNumber == 1) {	// Grassland
			_pBstPriority *= 1.2f;
			_pBrake *= 0.95f;
		} else if (commonVariables._currentCourseNumber == 2) {	// Snow Mount
			_pBstPriority *= 1f;
			_pBrake *= 1.3f;
		}else if (commonVariables._currentCourseNumber == 3) {
			_pBstPriority *= 1.2f;
			_pBrake *= 1.1f;
		}else if (commonVariables._currentCourseNumber == 4) {
			_pBstPriority *= 1.4f;
			_pBrake *= 1f;
			_pAccuracy = 1f;
		}else if (commonVariables._currentCourseNumber == 5) {
			_pBstPriority *= 1.05f;
			_pBrake *= 0.85f;
		}else if (commonVariables._currentCourseNumber == 6) {
			_pBstPriority *= 2.6f;
			_pBrake *= 0.6f;
		}
		while( true ){
			_levelValue = 1.3f;

			float _mixWeight = playerParameter._currentWeight + _machineStatus._wepLweight + _machineStatus._wepRweight;
			// Mass is combined weight divided by 10, so a combined weight of 1000 gives mass 100.
			myRigid.mass = _mixWeight / 10f;	// m = g * 9.8 , kg = g*9.8/1000

			//energy Recovery
			_weightCoe = 2f - _mixWeight / playerParameter._maxWeight;
			// Weight at half of maximum gives 1.5, log10 ≈ 0.176, so 52.8; a generator of 190 adds
			// 145; the total of 197.8 is compressed above 150 to 173.9.
			_energyRecovery = Mathf.Log10 (_weightCoe * 1) * 300f
				+ Mathf.Log10 (playerParameter._defaultGenerator / 19f) * 145f;
			if (_energyRecovery > 150) {
				_energyRecovery = 150 + (_energyRecovery - 150) * 0.5f;
			}

			//maxSpeed
			playerParameter._maxSpeed = Mathf.Log10 (playerParameter._thrust * 0.3f / (_mixWeight * 2) * 1200) * 250f;
			if (playerParameter._maxSpeed < 50) {
				playerParameter._maxSpeed = 50;
			}
			// Soft cap: the excess over 180 is halved, so a raw 200 becomes 190.
			if (playerParameter._maxSpeed > 180) {
				playerParameter._maxSpeed = 180 + (playerParameter._maxSpeed - 180) * 0.5f;
			}
			//Acceleration
			_acceleration = Mathf.Log10 (playerParameter._thrust * 90f / _mixWeight) * 200 / _mixWeight * 9000
				+ Mathf.Log10 (_mixWeight) * 7f;
			if (_acceleration < 30) {
				_acceleration = 30;
			}
			//Cornering
			_cornering = Mathf.Log10 (playerParameter._corneringForce * 0.1f / (_mixWeight * 2) * 1200) * 2.15f;
			_cornering *= _levelValue;
			if (_cornering < 0f) {
				_cornering = 0;
			}

			//Boost Speed
			float _bBonus = (_machineStatus._currentRank) * 0.1f + 0.9f;
			// Rank raises boost strength by 0.1 per rank, so rank 1 gives a bonus of 1.0.
			_boostAcceleration = _boostAcceleration 
				= (Mathf.Log10 (playerParameter._boostForce * 0.15f *_bBonus) - 1.4f) * 235 - _mixWeight * 0.0027f;
			if (_boostAcceleration < 30) {
				_boostAcceleration = 30;
			}
			if (_boostAcceleration > 170) {
				_boostAcceleration = 170 + (_boostAcceleration - 170) * 0.5f;
			}


			//Boost Comsuption
			float _bcBonus = (1.08f - 0.1f * _machineStatus._currentRank);
			_boostConsumption = playerParameter._boostForce * 0.32f * _bcBonus;
			//Sideboost
			_sideBoostAcceleration
				= Mathf.Log10 (playerParameter._sideBoostForce * 0.1f / (_mixWeight * 3) * 1500) * 750f;
			if (_sideBoostAcceleration < 0) {
				_sideBoostAcceleration = 0.0f;
			}
			//SideBoost Consumption
			_sideBoostConsumption = playerParameter._boostForce * 2.1f;



			// Cached for FixedUpdate and the boost-decay cap; refreshed every 0.2 to 0.6 s.
			_maxSpeed = playerParameter._maxSpeed;
			_boostForce = playerParameter._boostForce;


			yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.6f));
		}
	}

	/// <summary>
	/// calcCPU.
	/// </summary>
	private IEnumerator paramCalcCPU () {
		// Waits for the machine to finish building so _machineStatus holds real weight and part
		// stats.
		yield return new WaitForSeconds(1.5f);
		while (!_buildMachine._isComplete) {	//	wait make mechine process
			yield return null;
		}

		float _spVal = 0f;
		if (commonVariables._currentCourseNumber == 1) {	// Grassland
			_pBstPriority *= 1.2f;
			_pBrake *= 0.95f;
		} else if (commonVariables._currentCourseNumber == 2) {	// Snow Mount
			_pBstPriority *= 1f;
			_pBrake *= 1.3f;
		}else if (commonVariables._currentCourseNumber == 3) {
			_pBstPriority *= 1.2f;
			_pBrake *= 1.1f;
		}else if (commonVariables._currentCourseNumber == 4) {
			_pBstPriority *= 1.4f;
			_pBrake *= 1f;
			_pAccuracy = 1f;
		}else if (commonVariables._currentCourseNumber == 5) {
			_pBstPriority *= 1f;
			_pBrake *= 0.8f;

		}else if (commonVariables._currentCourseNumber == 6) {
			_pBstPriority *= 3f;
			_pBrake *= 0.6f;
			_spVal = 0.12f;
		}
		while(true){
			// Level 2 gives 1.05; level 3 on course 6 gives 0.5 + 1.05 + 0.36 = 1.91, and
			// _levelValue2 is then 1.455, a milder factor used on regeneration and top speed.
			_levelValue = (_cpuLevel - 2f) * 0.5f + 1.05f + _spVal* _cpuLevel;
			float _levelValue2 = 0.5f + _levelValue / 2;

			float _mixWeight = _machineStatus._currentWeight + _machineStatus._wepLweight + _machineStatus._wepRweight;
			myRigid.mass = _mixWeight / 10f;	// m = g * 9.8 , kg = g*9.8/1000

			//energy Recovery
			_weightCoe = 2f - _mixWeight / _machineStatus._maxWeight;
			_energyRecovery = Mathf.Log10 (_weightCoe * 1) * 300f
				+ Mathf.Log10 (_machineStatus._defaultGenerator / 19f) * 145f;
			if (_energyRecovery > 150) {
				_energyRecovery = 150 + (_energyRecovery - 150) * 0.5f;
			}
			_energyRecovery *= _levelValue2;
			//maxSpeed
			_machineStatus._maxSpeed = Mathf.Log10 (_machineStatus._thrust * 0.3f / (_mixWeight * 2) * 1200) * 250f;
			// The level factor is applied before the clamps here, while _maxSpeed below multiplies
			// by _levelValue again after them.
			_machineStatus._maxSpeed *= _levelValue2;
			if (_machineStatus._maxSpeed < 50) {
				_machineStatus._maxSpeed = 50;
			}
			if (_machineStatus._maxSpeed > 180) {
				_machineStatus._maxSpeed = 180 + (_machineStatus._maxSpeed - 180) * 0.5f;
			}

			//Acceleration
			_acceleration = Mathf.Log10 (_machineStatus._thrust * 90f / _mixWeight) * 200 / _mixWeight * 9000
				+ Mathf.Log10 (_mixWeight) * 7f;
			if (_acceleration < 30) {
				_acceleration = 30;
			}
			//Cornering
			_cornering = Mathf.Log10 (_machineStatus._corneringForce * 0.1f / (_mixWeight * 2) * 1200) * 2.15f;
			_cornering *= _levelValue;
			if (_cornering < 0f) {
				_cornering = 0;
			} else if (_cornering > 2.3f) {
				_cornering = 2.3f;
			}

			//Boost Speed
			float _bBonus = (_machineStatus._currentRank) * 0.1f + 0.9f;
			_boostAcceleration = _boostAcceleration 
				= (Mathf.Log10 (_machineStatus._boostForce * 0.15f *_bBonus) - 1.4f) * 235 - _mixWeight * 0.0027f;
			_boostAcceleration *= _levelValue;
			if (_boostAcceleration < 30) {
				_boostAcceleration = 30;
			}
			if (_boostAcceleration > 170) {
				_boostAcceleration = 170 + (_boostAcceleration - 170) * 0.5f;
			}

			//Boost Comsuption
			float _bcBonus = (1.08f - 0.08f * _machineStatus._currentRank);
			_boostConsumption = _machineStatus._boostForce * 0.32f * _bcBonus;
			//Sideboost
			_sideBoostAcceleration
				= Mathf.Log10 (_machineStatus._sideBoostForce * 0.1f / (_mixWeight * 3) * 1500) * 750f;
			if (_sideBoostAcceleration < 0) {
				_sideBoostAcceleration = 0f;
			}
			//SideBoost Consumption
			_sideBoostConsumption = _machineStatus._boostForce * 2.1f;

			_maxSpeed = _machineStatus._maxSpeed * _levelValue;
			_boostForce = _machineStatus._boostForce * _levelValue;

			yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.6f));
		}
	}

	/// <summary>
	/// Gets the course points.
	/// </summary>
	private IEnumerator getCoursePoints () {
		// Requires an object tagged cruiseTargets carrying the container.
		_cruiseContainer = GameObject.FindGameObjectWithTag ("cruiseTargets").GetComponent < autoCruiseTargetsContainer > ();
		while (_cruiseContainer._cruiseTargets.Length < 10) {
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		_maxPos = _cruiseContainer._cruiseTargets.Length - 1;

		_currentPos = _startPosition;
		_lastTarget = _cruiseContainer._cruiseTargets [_currentPos];
		_nextTarget = _cruiseContainer._cruiseTargets [_currentPos +1];
		_nextPos = _currentPos + 1;
		// _backPos starts at the last index, the waypoint before index 0 on the loop.
		_backPos = _cruiseContainer._cruiseTargets.Length - 1;

		if (_startPosition > 0) {
			Vector3 _cvec = _cruiseContainer._cruiseTargets [_startPosition].position;
			transform.position = new Vector3 (_cvec.x, 50f, _cvec.z);
			Vector3 _cvecTarget = _cruiseContainer._cruiseTargets [_startPosition +1].position - _cvec;
			transform.rotation = Quaternion.LookRotation ( _cvecTarget);
		}
	}
}
