/*
 * Runs one weapon arm of a racing machine. Each frame it regenerates energy, bleeds off heat,
 * gates firing on both and ramps a ready-stance timer. It spawns bullets from player input, or
 * from the _requetFire flag as a CPU shot when _isMine is false. startSetParam must run first,
 * because its coroutine derives the per-shot power, heat, energy, speed, size and prefab path that
 * fireBullet reads. Local shots go to other clients by RPC with velocity, target name and a
 * three-flag error code, and fireBulletSync rebuilds shots from those same values. Blade weapons
 * run a timed attack and return sequence that locks both arms and steers the machine toward the
 * target.
 */
using UnityEngine;
using System.Collections;

public class weaponSystem : MonoBehaviour {

	/// <summary>
	/// _isMine selects keyboard and mouse input and the local HUD updates; when it is false the arm
	/// is driven by _requetFire and fires as a CPU shot.
	/// </summary>
	public bool _isMine;
	/// <summary>
	/// _isLeft picks which half of every paired machineStatus flag, input button, sound and HUD
	/// slot this arm uses: the left button or mouse 0, otherwise the right button or mouse 1.
	/// </summary>
	public bool _isLeft;

	public machineStatus _machineStatus;

	/// <summary>
	/// Every shot and effect in this class uses element 0 only.
	/// </summary>
	public Transform[] _mouse = new Transform[3]; //burretのスポーンポイント

	public Rigidbody _myRigid;

	public photonSender _sender;
	public battleSoundsController _sound;

	//############################

	public int _wepCooling; //攻撃時冷却値
	/// <summary>
	/// Energy regained per second, doubled under override; setParam subtracts the rounded _wepUsage
	/// and caps it so that recharging one shot's energy takes at least 0.1 s.
	/// </summary>
	public int _wepGeneration; //発電量 最大値10
	/// <summary>
	/// Ceiling for _currentEnergy; setParam fills the arm to it and Update clamps regeneration at
	/// it.
	/// </summary>
	public float _wepCapacity; //総発電量
	
	/// <summary>
	/// Set by setParam to power times _wepHeatCoe; firing needs heat back at exactly 0, so one
	/// shot's heat divided by the cooling rate sets the gap between shots.
	/// </summary>
	public float _wepFireHeat; //発射時に発生する熱量
	/// <summary>
	/// Set by setParam to a tenth of power, e.g. power 1200 costs 120 per shot.
	/// </summary>
	public float _wepFireEnergy; //発射時に消費するエネルギー
	
	public float _wepBulletTime; //弾の射程時間
	
	//############################
	
	public float _wepPowBase; //基本攻撃力
	/// <summary>
	/// Only index 0 is written or read in this class, and the same holds for the other
	/// three-element stat arrays below.
	/// </summary>
	public int[] _wepPow = new int[3]; //使用時パワー
	
	public float _wepSpdBase; //基本弾速
	public float[] _wepSpd = new float[3]; //使用時弾速
	
	public float _wepSizeBase; //基本サイズ
	public float[] _wepSize = new float[3]; //使用時サイズ

	public float _wepBulletWeightBase; //基本弾重量
	public float[] _wepBulletWeight = new float[3]; //使用時弾重量
	
	public float _wepTimeBase; //基本射程時間
	public float[] _wepLifetime = new float[3]; //使用時射程
	
	/// <summary>
	/// Added to 1 as a multiplier, so 0.2 gives 120% power; setParam also applies it to bullet size
	/// at 30% strength.
	/// </summary>
	public float _wepAddPow; //パワー補正値(％)
	public float _wepAddSpd; //弾速補正値(％)
	public float _wepAddWeight; //重量補正値(%)
	public float _wepAddTime; //射程増加(秒)
	
	public float _wepHeatCoe; //発熱係数

	public float _wepUsage; //武器使用量
	public float _wepHeat;
	public float _wepShield;
	public float _wepWeight;

	public bool _isJkr;
	
	public int _wepType; //0=Beam 1=Missile 2=Blade
	/// <summary>
	/// Both flags are copied to beam and missile bullets, and they choose how FixedUpdate steers
	/// the machine during a blade attack.
	/// </summary>
	public bool _wepLockonable;
	public bool _wepHomingable;
	public string _wepBulletName;

	public float _currentEnergy;
	public float _currentHeat;

	/// <summary>
	/// Recomputed every racing frame from heat, energy and health, so it never carries over between
	/// frames.
	/// </summary>
	private bool _enabledFire;

	/// <summary>
	/// Set from outside to make a non-local arm fire; this class only reads it.
	/// </summary>
	public bool _requetFire;
	/// <summary>
	/// Ready-stance charge from 0 to 1; every shot requires it at 1, and it is mirrored to
	/// machineStatus for the stance animation.
	/// </summary>
	private float _standbyTimer;
	/// <summary>
	/// Seconds spent at full stance; on reaching 3 it resets and clears _wepReady, so the stance
	/// decays unless input sets it again.
	/// </summary>
	private float _standbyTimer2;
	private bool _wepReady;
	private float _fireAnimTimer;
	/// <summary>
	/// Three characters of '0' or '1', one per error roll in fireBullet, sent with each fire RPC;
	/// the three-character start value keeps the Substring calls in range.
	/// </summary>
	private string _errCode = "000"; //OverEheatedCode

	private int _bladeProcess; //0=none 1=attack 2=return
	private float _bladeTimer;
	private bool _bladeHomingOnce;
	/// <summary>
	/// Bullet spawned by the current blade attack, kept so that releasing the button can destroy
	/// it.
	/// </summary>
	private GameObject _bladeBullet;
	/// <summary>
	/// Machine layer saved when a blade attack moves the machine to layer 29, restored when the
	/// return phase ends.
	/// </summary>
	private int _layerTemp;

	// Use this for initialization
	void Start () {

		_standbyTimer = 0;
		_wepReady = false;
	}
	
	// Update is called once per frame
	void Update () {

		// Energy, firing and HUD logic run only while the race is starting or playing and
		// commonVariables._currentPlace is 1; the blade sequence further down runs regardless.
		if(commonVariables._cv_raceStatus == (int)tmpRaceStatus.START || commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING){
			if(commonVariables._currentPlace == 1){

				// Regeneration pauses during a blade attack or return, so both meters freeze until
				// _bladeProcess is back at 0.
				if(_bladeProcess == 0){
					//Energy & Heat

					if(!_machineStatus._enabledOverride){
						// With _wepGeneration 10, one second adds 10 energy, or 20 under override;
						// cooling below doubles the same way.
						_currentEnergy += Time.deltaTime * _wepGeneration;
					}else{
						_currentEnergy += Time.deltaTime * _wepGeneration * 2;
					}

					if(_currentEnergy > _wepCapacity){
						_currentEnergy = _wepCapacity;
					}

					if(!_machineStatus._enabledOverride){
						_currentHeat -= Time.deltaTime * _wepCooling;
				
					}else{
						_currentHeat -= Time.deltaTime * _wepCooling * 2;
					}

					if(_currentHeat < 0){
						_currentHeat = 0;
					}
				}
			
				//Enable fire
				if(_currentHeat <= 0 && _currentEnergy >= _wepFireEnergy && (_machineStatus._enabledOverride || _machineStatus._currentHealth > 0)){
					// Reached only when heat has cooled to 0, energy covers one shot, and health
					// is above 0 or override is on; this side's reload animation is switched off
					// here and switched on in the else branch.
					_enabledFire = true;

					if(_isLeft){
						_machineStatus._animReloadL = false;
					}else{
						_machineStatus._animReloadR = false;
					}
				}else{
					_enabledFire = false;
					if(_isLeft){
						_machineStatus._animReloadL = true;
					}else{
						_machineStatus._animReloadR = true;
					}
				}

				// Holding this side's button raises _wepReady unless machineStatus locks this
				// side.
				if(_isMine){
					if(_isLeft){
						// For _isJkr arms, while commonVariables._jkrState is 0 the button sets it
						// to 1, enables machineStatus._jkrEnabled and stops the rigidbody, and
						// only when commonVariables._preOverride is set; stance charging starts
						// once _jkrState is nonzero.
						if(_isJkr){
							if(commonVariables._jkrState == 0){
								if(commonVariables._preOverride && commonVariables._jkrState == 0){
									if(Input.GetButton("leftWeapon") || Input.GetMouseButton(0)){
										
										if(!_machineStatus._lockLwep){
											commonVariables._jkrState = 1;
											_machineStatus._jkrEnabled = true;
											_myRigid.velocity = Vector3.zero;
										}
									}
								}
							}else{
								if(Input.GetButton("leftWeapon") || Input.GetMouseButton(0)){
									if(!_machineStatus._lockLwep){
										_wepReady = true;
									}
								}
							}
						}else{
							if(Input.GetButton("leftWeapon") || Input.GetMouseButton(0)){
								if(!_machineStatus._lockLwep){
									_wepReady = true;
								}
							}
						}

						// Published every frame so machineStatus can drive this side's stance
						// animation.
						_machineStatus._standbyTimerL = _standbyTimer;
						
					}else{
						
						if(_isJkr){
							if(commonVariables._jkrState == 0){
								if(commonVariables._preOverride && commonVariables._jkrState == 0){
									if(Input.GetButton("rightWeapon") || Input.GetMouseButton(1)){
										if(!_machineStatus._lockRwep){
											commonVariables._jkrState = 1;
											_machineStatus._jkrEnabled = true;
											_myRigid.velocity = Vector3.zero;
										}
									}
								}
							}else{
								if(Input.GetButton("rightWeapon") || Input.GetMouseButton(1)){
									if(!_machineStatus._lockRwep){
										_wepReady = true;
									}
								}
							}
						}else{
							if(Input.GetButton("rightWeapon") || Input.GetMouseButton(1)){
								if(!_machineStatus._lockRwep){
									_wepReady = true;
								}
							}
						}

						_machineStatus._standbyTimerR = _standbyTimer;
					}
					
					// Stance charges at 2 per second and reaches 1 after 0.5 s of holding; once it
					// is full, 3 more seconds clear _wepReady.
					if(_wepReady){
						_standbyTimer += Time.deltaTime * 2;
						if(_isLeft){
							_machineStatus._animKamaeL = true;
						}else{
							_machineStatus._animKamaeR = true;
						}

						if(_standbyTimer > 1){
							_standbyTimer = 1;
							_standbyTimer2 += Time.deltaTime;

							if(_standbyTimer2 >= 3){
								_standbyTimer2 = 0;
								_wepReady = false;
							}
						}

					}else{
						// Without readiness the stance decays at 0.2 per second, so a full stance
						// takes 5 s to empty before the ready animation turns off.
						_standbyTimer -= Time.deltaTime * 0.2f;

						if(_standbyTimer <= 0){
							_standbyTimer = 0f;
							if(_isLeft){
								_machineStatus._animKamaeL = false;
							}else{
								_machineStatus._animKamaeR = false;
							}
						}
					}

					// A turn start resets the stance to 0 unless a blade attack is running.
					if(_machineStatus._isTurnStart && _machineStatus._isBldAtk == 0){
						_standbyTimer = 0;
					}
				}else{
					// Non-local arms skip charging: the stance is held at 1, so they can fire as
					// soon as heat and energy allow.
					_standbyTimer = 1;
					if(_isLeft){
						if(_requetFire){
							_wepReady = true;
						}
						_machineStatus._standbyTimerL = _standbyTimer;
					}else{
						if(_requetFire){
							_wepReady = true;
						}
						_machineStatus._standbyTimerR = _standbyTimer;
					}
					if(_isLeft){
						_machineStatus._animKamaeL = true;
					}else{
						_machineStatus._animKamaeR = true;
					}
				}

				if(_isMine){
					if(_isLeft){
						if(Input.GetButton("leftWeapon") || Input.GetMouseButton(0)){
							// A shot needs firing enabled, a full stance and this side unlocked;
							// holding the button fires again on each frame these hold, so cooling
							// and energy set the rate.
							if(_enabledFire && _standbyTimer >= 1 && !_machineStatus._lockLwep){
								fireBullet(false);
								
								
								// Other clients receive the shooter's velocity, the locked
								// target's name (left blank when nothing is locked) and the error
								// code just rolled by fireBullet.
								if(!PhotonNetwork.offlineMode){
									string _passTargetID = string.Empty;
									if(this._machineStatus._lockTarget != null){
										_passTargetID = this._machineStatus._lockTarget.name;
									}
									
									_sender._pv.RPC("fireWepL", PhotonTargets.Others, false, _myRigid.velocity, _passTargetID, _errCode);
								}
								
								_machineStatus._animFireL = true;
								// Resetting the timer keeps the fire animation up until 0.5 s
								// after the last shot.
								_fireAnimTimer = 0;
								
								if(_wepType != 2){
									// Force feedback grows by power times 0.0001, e.g. 0.12 for
									// power 1200, while blades add a flat 0.25; the 0.8 check runs
									// before the add, so one shot can push it past 0.8.
									if(forcefeedbackManage._powOneshot < 0.8f){
										forcefeedbackManage._powOneshot += _wepPow[0] * 0.0001f;
									}
									
									_sound._wepLeft.Play();
								}else{
									if(forcefeedbackManage._powOneshot < 0.8f){
										forcefeedbackManage._powOneshot += 0.25f;
									}
								}
							}else{
								if(_wepType != 2){
									// Blade arms skip this timeout because the blade return phase
									// clears the fire animations.
									_fireAnimTimer += Time.deltaTime;
									if(_fireAnimTimer > 0.5f){
										_machineStatus._animFireL = false;
									}
								}
							}
							
						}else{
							if(_wepType != 2){
								_fireAnimTimer += Time.deltaTime;
								if(_fireAnimTimer > 0.5f){
									_machineStatus._animFireL = false;
								}
							}
						}
					}else{
						if(Input.GetButton("rightWeapon") || Input.GetMouseButton(1)){
							if(_enabledFire && _standbyTimer >= 1 && !_machineStatus._lockRwep){
								fireBullet(false);
								
								if(!PhotonNetwork.offlineMode){
									string _passTargetID = string.Empty;
									if(this._machineStatus._lockTarget != null){
										_passTargetID = this._machineStatus._lockTarget.name;
									}
									
									_sender._pv.RPC("fireWepR", PhotonTargets.Others, false, _myRigid.velocity, _passTargetID, _errCode);
								}
								
								_machineStatus._animFireR = true;
								_fireAnimTimer = 0;
								
								if(_wepType != 2){
									if(forcefeedbackManage._powOneshot < 0.8f){
										forcefeedbackManage._powOneshot += _wepPow[0] * 0.0001f;
									}
									
									_sound._wepRight.Play();
								}else{
									if(forcefeedbackManage._powOneshot < 0.8f){
										forcefeedbackManage._powOneshot += 0.25f;
									}
								}
							}else{
								if(_wepType != 2){
									_fireAnimTimer += Time.deltaTime;
									if(_fireAnimTimer > 0.5f){
										_machineStatus._animFireR = false;
									}
								}
							}
							
						}else{
							if(_wepType != 2){
								_fireAnimTimer += Time.deltaTime;
								if(_fireAnimTimer > 0.5f){
									_machineStatus._animFireR = false;
								}
							}
						}
					}
					
				}else{
					// _requetFire replaces the button here, and fireBullet(true) applies CPU-level
					// power scaling.
					if(_isLeft){
						if(_requetFire){
							if(_enabledFire && _standbyTimer >= 1 && !_machineStatus._lockLwep){
								if(_machineStatus._currentHealth > 0 || _machineStatus._enabledOverride){
									fireBullet(true);
									if(!PhotonNetwork.offlineMode){
										string _passTargetID = string.Empty;
										if(this._machineStatus._lockTarget != null){
											_passTargetID = this._machineStatus._lockTarget.name;
										}
										_sender._pv.RPC("fireWepL", PhotonTargets.Others, true, _myRigid.velocity, _passTargetID, _errCode);
									}
									if(_wepType != 2){
										_sound._wepLeft.Play();
									}
								}
							}
						}
					}else{
						if(_requetFire){
							if(_enabledFire && _standbyTimer >= 1 && !_machineStatus._lockRwep){
								if(_machineStatus._currentHealth > 0 || _machineStatus._enabledOverride){
									fireBullet(true);
									if(!PhotonNetwork.offlineMode){
										string _passTargetID = string.Empty;
										if(this._machineStatus._lockTarget != null){
											_passTargetID = this._machineStatus._lockTarget.name;
										}
										_sender._pv.RPC("fireWepR", PhotonTargets.Others, true, _myRigid.velocity, _passTargetID, _errCode);
									}
									if(_wepType != 2){
										_sound._wepRight.Play();
									}
								}
							}
						}
					}
				}
				
				// Heat is shown as a fraction of one shot's heat, so it reads 1 right after a shot
				// and falls to 0; energy is a fraction of capacity; slot 0 is left and 1 is right.
				if(_isMine){
					float _heatLevel = _currentHeat / _wepFireHeat;
					float _energyLevel = _currentEnergy / _wepCapacity;
					
					if(_isLeft){
						commonVariables._wepCoolingVal[0] = _heatLevel;
						commonVariables._wepEnergyVal[0] = _energyLevel;
					}else{
						commonVariables._wepCoolingVal[1] = _heatLevel;
						commonVariables._wepEnergyVal[1] = _energyLevel;
					}
				}
			}
		}

		//Blade
		if(_bladeProcess == 1){ //Attack
			// Attack phase: the stance is pinned at 1 and the animator's bld parameter is held at
			// 1 until the attack ends.
			_bladeTimer += Time.deltaTime;

			_standbyTimer = 1;
			_machineStatus._myAnim.myAnim.SetInteger("bld", 1);
			bool _sw = false;
			// _sw tells whether the attack is still held: the button for local arms, or a lock
			// target range of at least 20 for others.
			if(_isMine){
				if(_isLeft){
					if(Input.GetButton("leftWeapon") || Input.GetMouseButton(0)){
						_sw = true;
					}else{
						_sw = false;
					}
				}else{
					if(Input.GetButton("rightWeapon") || Input.GetMouseButton(1)){
						_sw = true;
					}else{
						_sw = false;
					}
				}
			}else{
				if(_machineStatus._lockTargetRange >= 20){
					_sw = true;
				}
			}

			// The attack ends at lifetime minus one second, e.g. 1.5 s for a 2.5 s lifetime, or
			// after 0.5 s if released; only the release path destroys the blade bullet, one second
			// later.
			if(_bladeTimer > _wepLifetime[0] - 1){ //end
				_bladeTimer = 0;
				_bladeProcess = 2;
				_machineStatus._myAnim.myAnim.SetInteger("bld", 2);
				if(_isLeft){
					_sound._wepLeft.Play();
				}else{
					_sound._wepRight.Play();
				}
			}else if(_bladeTimer > 0.5f && !_sw){ //fire loosen
				_bladeTimer = 0;
				_bladeProcess = 2;
				_machineStatus._myAnim.myAnim.SetInteger("bld", 2);
				if(_isLeft){
					_sound._wepLeft.Play();
				}else{
					_sound._wepRight.Play();
				}
				Destroy(_bladeBullet, 1);
				_bladeBullet = null;
			}
		}else if(_bladeProcess == 2){ //Return
			// Return timeline: bld stays 2 until 2 s, then turns 0 with both fire animations off,
			// and after 3 s both arms unlock, _isBldAtk clears and the saved layer returns,
			// letting regeneration resume.
			_bladeTimer += Time.deltaTime;

			if(_bladeTimer > 3){
				_bladeTimer = 0;
				_bladeProcess = 0;
				_machineStatus._lockLwep = false;
				_machineStatus._lockRwep = false;
				_machineStatus._isBldAtk = 0;
				_machineStatus.gameObject.layer = _layerTemp;
			}else if(_bladeTimer > 2){
				_machineStatus._myAnim.myAnim.SetInteger("bld", 0);
				_machineStatus._animFireR = false;
				_machineStatus._animFireL = false;
			}else if(_bladeTimer > 0.5f){
				_machineStatus._myAnim.myAnim.SetInteger("bld", 2);
			}else{
				_standbyTimer = 1;
				_machineStatus._myAnim.myAnim.SetInteger("bld", 2);
			}
		}else{
			// This arm is idle while machineStatus reports a blade attack, so its stance drains at
			// 2 per second and empties in 0.5 s.
			if(_machineStatus._isBldAtk > 0){
				_standbyTimer -= Time.deltaTime * 2;

				if(_standbyTimer < 0){
					_standbyTimer = 0;
				}
			}
		}
	}

	/// <summary>
	/// During a blade attack the machine root turns toward the target on each physics step,
	/// covering 90% of the remaining rotation per step.
	/// </summary>
	void FixedUpdate(){
		if(_isMine){
			if(_bladeProcess > 0){
				// Local arms need commonVariables' lock to be complete; lockonable blades steer
				// only while more than 10 units away and latch _bladeHomingOnce once inside that
				// distance, while homing-only blades steer on every step.
				if(_wepHomingable || _wepLockonable){
					if(commonVariables._lockTarget != null){
						if(commonVariables._lockProgress >= 1){
							if(_wepLockonable){
								float _distans = Vector3.Distance(transform.position, commonVariables._lockTarget.transform.position);
								if(_distans > 10 && !_bladeHomingOnce){
									transform.root.rotation = Quaternion.Lerp(transform.root.rotation, Quaternion.LookRotation(commonVariables._lockTarget.transform.position - transform.root.position, transform.root.up), 0.9f);
								}else{
									_bladeHomingOnce = true;
								}
							}else if(_wepHomingable){
								transform.root.rotation = Quaternion.Lerp(transform.root.rotation, Quaternion.LookRotation(commonVariables._lockTarget.transform.position - transform.root.position, transform.root.up), 0.9f);
							}
						}
					}
				}else{
					_bladeHomingOnce = false;
				}
			}else{
				// The latch clears whenever no blade attack is running, so the next attack can
				// steer again.
				_bladeHomingOnce = false;
			}
		}else{
			// Non-local arms use machineStatus._lockTarget and the same 10-unit latch, whatever
			// the lockon and homing flags say.
			if(_bladeProcess > 0){
				if(_machineStatus._lockTarget != null){
					float _distans = Vector3.Distance(transform.position, _machineStatus._lockTarget.transform.position);
					if(_distans > 10 && !_bladeHomingOnce){
						transform.root.rotation = Quaternion.Lerp(transform.root.rotation, Quaternion.LookRotation(_machineStatus._lockTarget.transform.position - transform.root.position, transform.root.up), 0.9f);
					}else{
						_bladeHomingOnce = true;
					}
				}
			}else{
				_bladeHomingOnce = false;
			}
		}
	}

	/// <summary>
	/// Must run before the first shot, since the coroutine derives every per-shot value.
	/// </summary>
	public void startSetParam(){
		StartCoroutine(setParam());
	}
	/// <summary>
	/// The work is spread over three frames: stats in the first, the bullet prefab path in the
	/// second, the fire sound in the third.
	/// </summary>
	private IEnumerator setParam(){
		
		// Worked example: base 1000 with _wepAddPow 0.2 gives power 1200, shot energy 120 and
		// bullet size base times 1.06.
		_wepPow[0] = Mathf.RoundToInt(_wepPowBase * (_wepAddPow + 1));
		// Cooling and generation lose the rounded _wepHeat and _wepUsage, e.g. cooling 40 with
		// heat 3.4 becomes 37.
		_wepCooling -= Mathf.RoundToInt(_wepHeat);
		_wepGeneration -= Mathf.RoundToInt(_wepUsage);
		_wepSpd[0] = _wepSpdBase * (_wepAddSpd + 1);
		_wepSize[0] = _wepSizeBase * (_wepAddPow * 0.3f + 1);
		_wepBulletWeight[0] = _wepBulletWeightBase * (_wepAddWeight + 1);
		_wepLifetime[0] = _wepTimeBase + _wepAddTime;
		
		_wepFireHeat = _wepPow[0] * _wepHeatCoe;
		_wepFireEnergy = _wepPow[0] * 0.1f;
		
		// The arm starts fully charged after setup.
		_currentEnergy = _wepCapacity;

		if(_isLeft){
			_machineStatus._wepLweight = _wepWeight;
		}else{
			_machineStatus._wepRweight = _wepWeight;
		}
		
		// Caps both rates at ten times the per-shot amount, so cooling or recharging one shot
		// takes at least 0.1 s; e.g. shot energy 5 caps generation 80 to 50.
		if(_wepCooling*0.1f > _wepFireHeat){
			_wepCooling = Mathf.RoundToInt(_wepFireHeat * 10);
		}
		if(_wepGeneration*0.1f > _wepFireEnergy){
			_wepGeneration = Mathf.RoundToInt(_wepFireEnergy * 10);
		}
		
		yield return null;
		
		// Beam and missile prefabs step up at power 1500, 4000 and 8000, and blades switch at
		// 50000; any other _wepType leaves the name unchanged.
		if(_wepType == 0){
			_wepBulletName = "models/bullets/bullet01";
			if(_wepPow[0] >= 8000){
				_wepBulletName = "models/bullets/bullet04";
				
			}else if(_wepPow[0] >= 4000){
				_wepBulletName = "models/bullets/bullet03";
				
			}else if(_wepPow[0] >= 1500){
				_wepBulletName = "models/bullets/bullet02";
				
			}
		}else if(_wepType == 1){
			_wepBulletName = "models/bullets/bullet01_trap";
			if(_wepPow[0] >= 8000){
				_wepBulletName = "models/bullets/bullet04_trap";
				
			}else if(_wepPow[0] >= 4000){
				_wepBulletName = "models/bullets/bullet03_trap";
				
			}else if(_wepPow[0] >= 1500){
				_wepBulletName = "models/bullets/bullet02_trap";
				
			}
		}else if(_wepType == 2){
			if(_wepPow[0] >= 50000){
				_wepBulletName = "models/bullets/bullet02_blade";
			}else{
				_wepBulletName = "models/bullets/bullet01_blade";
			}
		}
		Debug.Log(_wepBulletName);
		yield return null;
		
		// The sound controller picks this side's shot sound from power and weapon type.
		_sound.setWepSe(_isLeft, _wepPow[0], _wepType);
		
		yield return null;
	}
	
	/// <summary>
	/// Fires one local or CPU shot: it spends heat and energy, rolls the three error flags, then
	/// spawns and configures the bullet, and for blades starts the attack phase; _isCPU selects
	/// level-scaled power and machineStatus targeting instead of the player's lock.
	/// </summary>
	public void fireBullet (bool _isCPU) {		

		_currentHeat += _wepFireHeat;
		_currentEnergy -= _wepFireEnergy;

		//Override Erro Process
		bool _isErr1 = false;
		bool _isErr2 = false;
		bool _isErr3 = false;
		// Each roll sets its flag when the machineStatus chance beats Random.Range(0, 100), an int
		// from 0 to 99, so a value of 30 gives 30%; each flag is written into its own character of
		// _errCode.
		if(_machineStatus._errBst > Random.Range(0, 100)){
			_isErr1 = true;
			_errCode = "1" + _errCode.Substring(1, 2);
		}else{
			_errCode = "0" + _errCode.Substring(1, 2);
		}
		if(_machineStatus._errDam > Random.Range(0, 100)){
			_isErr2 = true;
			_errCode = _errCode.Substring(0, 1) + "1" + _errCode.Substring(2, 1);
		}else{
			_errCode = _errCode.Substring(0, 1) + "0" + _errCode.Substring(2, 1);
		}
		if(_machineStatus._errOr > Random.Range(0, 100)){
			_isErr3 = true;
			_errCode = _errCode.Substring(0, 2) + "1";
		}else{
			_errCode = _errCode.Substring(0, 2) + "0";
		}
		
		GameObject _newBullet;
		
		if(_wepType != 2){
			_newBullet = Instantiate(Resources.Load(_wepBulletName), _mouse[0].position, _mouse[0].rotation) as GameObject;
		}else{
			_newBullet = Instantiate(Resources.Load(_wepBulletName), _mouse[0].position, _mouse[0].rotation) as GameObject;
			
			// A blade locks both arms and starts the attack phase, records _isBldAtk as 2 for the
			// left arm or 1 for the right, and saves the machine's layer before moving it to 29.
			_machineStatus._lockLwep = true;
			_machineStatus._lockRwep = true;
			
			_bladeProcess = 1;
			_machineStatus._isBldAtk = 1 + System.Convert.ToInt32(_isLeft);
			_layerTemp = _machineStatus.gameObject.layer;
			_machineStatus.gameObject.layer = 29;
		}
		
		// Each bullet is named after the machine that fired it.
		_newBullet.name ="BLT_" + _machineStatus.gameObject.name;
		float _bulletSize = _wepSize[0];
		_newBullet.transform.localScale = new Vector3(_bulletSize, _bulletSize, _bulletSize);
		
		// Launch velocity is muzzle forward times speed plus the machine's velocity, e.g. speed
		// 200 while moving 50 forward gives 250.
		Vector3 _startVelocity = _mouse[0].TransformDirection(Vector3.forward) * _wepSpd[0] + _myRigid.velocity;
		Debug.DrawRay(_mouse[0].transform.position, _startVelocity, Color.magenta, 3f);
		
		var _bullet = _newBullet.GetComponent<bulletSystem>();
		
		// Missiles get the velocity as an instant change on their own rigidbody, so _startVec
		// stays zero and the muzzle position is stored as _trpLockPos.
		if(_wepType == 1){
			Rigidbody _newBulletRigid = _newBullet.GetComponent<Rigidbody>();

			_newBulletRigid.AddForce(_startVelocity, ForceMode.VelocityChange);
			
			_bullet._wepHomingable = _wepHomingable;
			_bullet._wepLockonable = _wepLockonable;
			
			_bullet._startVec = Vector3.zero;
			
			_bullet._trpLockPos = _mouse[0].position;
		}else if(_wepType == 2){
			// Blades are given the machine's rigidbody and the muzzle transform, and they start
			// with the machine's velocity.
			_bullet._myRigid = _machineStatus.gameObject.GetComponent<Rigidbody>();
			_bullet._parentTransform = _mouse[0].transform;
			_bullet._startVec = _myRigid.velocity;
			_bladeBullet = _newBullet;
		}else{
			_bullet._wepHomingable = _wepHomingable;
			_bullet._wepLockonable = _wepLockonable;
			_bullet._startVec = _startVelocity;
		}
		
		_bullet._deathTime = _wepLifetime[0];
		_bullet._startSpd = _startVelocity.magnitude;
		_bullet._wepType = _wepType;

		_bullet._mass = _wepBulletWeight[0];
		
		_bullet._errBst = _isErr1;
		_bullet._errDam = _isErr2;
		_bullet._errOr = _isErr3;
		
		// The owner is taken from _sender._pv unless its isSceneView is set.
		if(!_sender._pv.isSceneView){
			_bullet._owner = _sender._pv.owner;
		}
		// CPU power is power plus power times (level times 0.1 minus 1.5) times 0.5, capped at
		// base power: at 1000 power, level 10 gives 750 and level 15 or higher gives 1000.
		if(_isCPU){
			//Calc Lv Dif
			_bullet._wepPow = Mathf.RoundToInt(_wepPow[0] * (_machineStatus._aiMaster._cpuLevel*0.1f -1.5f) * 0.5f) + _wepPow[0];
			
			if(_bullet._wepPow > _wepPow[0]){
				_bullet._wepPow = _wepPow[0];
			}
			
			if(_machineStatus._lockProgress >= 1){
				_bullet._targetObj = _machineStatus._lockTarget;
			}
		}else{
			_bullet._wepPow = _wepPow[0];
			_bullet._myBullet = true;
			
			// The player's bullet takes commonVariables' lock target, and only once the lock is
			// complete; initBullet runs after every field is set.
			if(commonVariables._lockProgress >= 1){
				_bullet._targetObj = commonVariables._lockTarget;
			}
		}
		_bullet.initBullet();
		
		// Muzzle effects spawn only at quality setting 2, parented to the muzzle with the world
		// rotation reset to identity.
		if(config._gBaseQuality == 2){
			if(_wepType == 2){
				var _fireEffectBlade = Instantiate(Resources.Load("models/bullets/blade01_bomb"), _mouse[0].transform) as GameObject;
				_fireEffectBlade.transform.position = _mouse[0].transform.position;
				_fireEffectBlade.transform.rotation = Quaternion.identity;
			}else{
				var _fireEffectBase = Instantiate(Resources.Load("effects/wepFlash"), _mouse[0].transform) as GameObject;
				_fireEffectBase.transform.position = _mouse[0].transform.position;
				_fireEffectBase.transform.rotation = Quaternion.identity;
			}
		}
		
		// Player shots other than blades move to layer 17, and every player shot triggers a camera
		// flash and a shake scaled by speed times weight over 2300, e.g. 230 by 10 gives 1, a 0.1
		// push and magnitude 1.
		if(!_isCPU){
			if(_wepType != 2){
				_newBullet.layer = 17;
			}
			
			float _flashCoe = _wepSpd[0] * _wepBulletWeight[0] / 2300f;
			camFlash._flashSw = true;
			//Shake Brind Effect
			camFlash._shakeSw = true;
			camFlash._shakePos = new Vector3(0,0,0.1f * _flashCoe);
			camFlash._shakeMagnitude = 1f * _flashCoe;
		}
	}

	/// <summary>
	/// Rebuilds a shot from the same values Update sends in its fire RPCs: velocity, target name
	/// and error code; this method leaves heat, energy and error rolls untouched, so this arm's
	/// meters do not change.
	/// </summary>
	public void fireBulletSync (bool _isCPU, Vector3 _vel, string _targetID, string _eCode) {	
		GameObject _newBullet;
		
		if(_wepType != 2){
			_newBullet = Instantiate(Resources.Load(_wepBulletName), _mouse[0].position, _mouse[0].rotation) as GameObject;
		}else{
			_newBullet = Instantiate(Resources.Load(_wepBulletName), _mouse[0].position, _mouse[0].rotation) as GameObject;
			
			_machineStatus._lockLwep = true;
			_machineStatus._lockRwep = true;
			
			_bladeProcess = 1;
			_machineStatus._isBldAtk = 1 + System.Convert.ToInt32(_isLeft);
			_layerTemp = _machineStatus.gameObject.layer;
			_machineStatus.gameObject.layer = 29;
		}
		
		_newBullet.name ="BLT_" + _machineStatus.gameObject.name;
		float _bulletSize = _wepSize[0];
		_newBullet.transform.localScale = new Vector3(_bulletSize, _bulletSize, _bulletSize);

		// The sent velocity stands in for the local rigidbody, so the launch follows the shooter's
		// motion.
		Vector3 _startVelocity = _mouse[0].TransformDirection(Vector3.forward) * _wepSpd[0] + _vel;
		
		var _bullet = _newBullet.GetComponent<bulletSystem>();
		
		if(_wepType == 1){
			Rigidbody _newBulletRigid = _newBullet.GetComponent<Rigidbody>();
			
			_newBulletRigid.AddForce(_startVelocity, ForceMode.VelocityChange);
			
			_bullet._wepHomingable = _wepHomingable;
			_bullet._wepLockonable = _wepLockonable;
			
			_bullet._startVec = Vector3.zero;
			
			_bullet._trpLockPos = _mouse[0].position;
		}else if(_wepType == 2){
			_bullet._myRigid = _machineStatus.gameObject.GetComponent<Rigidbody>();
			_bullet._parentTransform = _mouse[0].transform;
			_bullet._startVec = _vel;
			_bladeBullet = _newBullet;
		}else{
			_bullet._wepHomingable = _wepHomingable;
			_bullet._wepLockonable = _wepLockonable;
			_bullet._startVec = _startVelocity;
		}
		
		_bullet._deathTime = _wepLifetime[0];
		_bullet._startSpd = _startVelocity.magnitude;
		_bullet._wepType = _wepType;
		
		_bullet._mass = _wepBulletWeight[0];

		// Sets _unLocalBullet to mark bullets built here, unlike those from fireBullet.
		_bullet._unLocalBullet = true;

		if(!_sender._pv.isSceneView){
			_bullet._owner = _sender._pv.owner;
		}
		if(_isCPU){
			//Calc Lv Dif
			_bullet._wepPow = Mathf.RoundToInt(_wepPow[0] * (_machineStatus._aiMaster._cpuLevel*0.1f -1.5f) * 0.5f) + _wepPow[0];
			
			if(_bullet._wepPow > _wepPow[0]){
				_bullet._wepPow = _wepPow[0];
			}
			// The target is passed only as the name string received with the shot.
			_bullet._networkTargetID = _targetID;
		}else{
			_bullet._wepPow = _wepPow[0];
			_bullet._myBullet = true;
			_bullet._networkTargetID = _targetID;
		}
		
		//Over Heat syor
		if(_eCode.Substring(0, 1) == "1"){
			_bullet._errBst = true;
		}
		if(_eCode.Substring(1, 1) == "1"){
			_bullet._errDam = true;
		}
		if(_eCode.Substring(2, 1) == "1"){
			_bullet._errOr = true;
		}
		
		// The decoded error flags follow fireBullet's character order, _errBst then _errDam then
		// _errOr, and initBullet runs last so it sees every setting.
		_bullet.initBullet();
	}
}
