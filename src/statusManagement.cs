/*
 * Runs the per-frame status of one racing machine in a Photon-networked Unity race, doing work
 * only while the race is starting or playing. Each frame it drains or refills the override gauge
 * and times override and JKR, then applies any queued damage with knockback, camera and sound
 * effects. It counts down the error timers and runs the destroy-and-respawn sequence. Bullet
 * collisions only store the hit in the _blt fields; the next Update decides, by offline mode,
 * bullet type and photon view ownership, whether to apply it locally or send it by RPC. _isMine
 * picks between the static playerParameter and commonVariables state and this machine's
 * _machineStatus.
 */
using UnityEngine;
using System.Collections;

public class statusManagement : MonoBehaviour {

	public bool _isMine;

	public machineStatus _machineStatus;

	public Rigidbody _myRigid;

	/// <summary>
	/// Seconds spent in override; override ends once this passes 9. For the local player it runs at
	/// 30% speed while _jkrState is above 0, so override can last up to 30 seconds.
	/// </summary>
	private float _orTimer;
	private float _jkrTimer;
	/// <summary>
	/// Makes the lock release in the JKR block happen once per activation, so locks set elsewhere
	/// later are not cleared every frame; reset when JKR is off.
	/// </summary>
	private bool _jkrAllLockReleaseOnce;

	/// <summary>
	/// Hit data captured by OnCollisionEnter and consumed by the next Update; _bltAtk above 0 marks
	/// a pending hit, and a later collision in the same frame overwrites an earlier one.
	/// </summary>
	private GameObject _bltObj;
	private int _bltType;
	private int _bltAtk;
	private float _bltWeight;
	private Vector3 _bltVec;
	private bool _bltMine;
	private PhotonPlayer _bltOwner;

	/// <summary>
	/// Damage queued for the next Update. It is discarded while _noDamageTimer runs and reset to 0
	/// once applied.
	/// </summary>
	public int _damageValue;
	private float _noDamageTimer;

	public particleRateControler _prc;
	/// <summary>
	/// Knockback impulse source; a squared magnitude under 1000 (length under about 31.6) counts as
	/// a light hit and brakes the machine instead.
	/// </summary>
	public Vector3 _shockVec;
	public float _shockWeight;

	/// <summary>
	/// Seconds since health reached 0; drives the slow-motion, effect and respawn phases.
	/// </summary>
	private float _rebirthTimer;

	/// <summary>
	/// Each error lasts 750 / _processingSpeed seconds when a bullet carrying it hits, e.g.
	/// processing speed 150 gives 5 seconds.
	/// </summary>
	public float _errBstTimer;
	public float _errDamTimer;
	public float _errOrTimer;

	//RSシフト用
	public bool _currentFormIsMain = true;
	/// <summary>
	/// True from the start of a reverse shift until the coroutine finishes; it blocks a second
	/// shift and the per-frame health mirroring.
	/// </summary>
	public bool _isShifting;

	public buildMachine _buildMachine;
	public buildWeapon _buildWepL;
	public buildWeapon _buildWepR;
	public machineBuildingData _buildData;

	public MeshExploder _rsExploder;
	public AmplifyMotionEffect myMblr;
	public weaponSystem _wepL;
	public weaponSystem _wepR;

	public photonSender _sender;

	public battleSoundsController _sound;

	/// <summary>
	/// Voice cue state: 0 waits for a full gauge, 1 waits for pre-override, 2 waits for override to
	/// end, then back to 0.
	/// </summary>
	private int _orVoiceState;

	public autoCruise _autoCruise;

	// Use this for initialization
	void Start () {
		_orTimer = 0.0f;
		_damageValue = 0;
		_rebirthTimer = 0.0f;
		_noDamageTimer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {

		// Everything below is skipped outside START and PLAYING, so timers and damage freeze in
		// other race states.
		if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.START || commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING) {
			#region OR回復系

			//オーバーライズ回復
			if (_isMine) {
            
				// Recovers 1.65 per second, about 61 seconds from 0 to 100. An active
				// override-error drains 0.8 per second instead, floored at 0.
				if (!commonVariables._enabledOverride && playerParameter._currentOrGage < 100) {

					//オーバーライズに負荷がかかっていたら回復量を減らす
					if (_errOrTimer > 0) {
						playerParameter._currentOrGage -= Time.deltaTime * 0.8f;
						if(playerParameter._currentOrGage < 0) playerParameter._currentOrGage = 0;
					}else{
						playerParameter._currentOrGage += Time.deltaTime * 1.65f;
					}
				} else if (commonVariables._enabledOverride) {
					// 11.1 per second empties a full gauge in about 9 seconds, matching the
					// 9-second override timer.
					playerParameter._currentOrGage -= Time.deltaTime * 11.1f;
				}
			} else {
				if (!_machineStatus._enabledOverride && _machineStatus._currentOrGage < 100) {

					//オーバーライズに負荷がかかっていたら回復量を減らす
					if (_errOrTimer > 0) {
						_machineStatus._currentOrGage -= Time.deltaTime * 0.8f;
						if(_machineStatus._currentOrGage < 0) _machineStatus._currentOrGage = 0;
					}else{
						_machineStatus._currentOrGage += Time.deltaTime * 1.65f;
					}
				} else if (_machineStatus._enabledOverride) {
					_machineStatus._currentOrGage -= Time.deltaTime * 11.1f;
				}
			}

			//オーバーライズの動作
			if (_isMine) {
				if (commonVariables._enabledOverride) {
					if (commonVariables._jkrState > 0) {
						_orTimer += Time.deltaTime * 0.3f;
					}else{
						_orTimer += Time.deltaTime;
					}
					if (_orTimer > 9.0f) {
						_orTimer = 0;
						commonVariables._enabledOverride = false;
						
						#region JKR用
						// Ending override also ends JKR and its animation flag.
						commonVariables._jkrState = 0;
						_machineStatus._jkrEnabled = false;
						#endregion

						playerParameter._currentOrGage = 0;
						_machineStatus._animOr = false;
					}
				}

				//オーバーライズのしきい値に達していたら音を鳴らす
				if (_orVoiceState == 0) {
					if (playerParameter._currentOrGage >= 100) {
						SoundManager.Instance.PlayVoice(config._voiceType,11);
						_orVoiceState += 1;
					}
				}else if (_orVoiceState == 1) {
					if (commonVariables._preOverride) {
						SoundManager.Instance.PlayVoice(config._voiceType,12);
						forcefeedbackManage._powOneshot += 0.4f;
						_orVoiceState += 1;
					}
				}else if (_orVoiceState == 2) {
					if (!commonVariables._enabledOverride) {
						SoundManager.Instance.PlayVoice(config._voiceType,13);
						_orVoiceState = 0;
					}
				}
			} else {
				// Remote machines use the full-speed timer and never reset JKR here.
				if (_machineStatus._enabledOverride) {
					_orTimer += Time.deltaTime;
					if (_orTimer > 9.0f) {
						_orTimer = 0;
						_machineStatus._enabledOverride = false;
						_machineStatus._currentOrGage = 0;
					}
				}
			}

			#region JKR動作
			// The JKR animation flag turns on after JKR has been active for more than 1 second.
			if (_machineStatus._jkrEnabled) {
				_jkrTimer += Time.deltaTime;
				if (_jkrTimer > 1.0f) {
					_machineStatus._animJkr = true;
				}

				//撃破されたら他のパラを固定
				if (_isMine) {
					if (commonVariables._jkrState == 1) {
						_machineStatus._lockBst = true;
						_machineStatus._lockLwep = true;
						_machineStatus._lockRwep = true;
					}else{
						if (!_jkrAllLockReleaseOnce) {
							_machineStatus._lockBst = false;
							_machineStatus._lockLwep = false;
							_machineStatus._lockRwep = false;

							_jkrAllLockReleaseOnce = true;
						}
					}
				}
			}else{
				_jkrTimer = 0;
				_machineStatus._animJkr = false;

				_jkrAllLockReleaseOnce = false;
			}
			#endregion

			#endregion

			//ダメージ無し状態。オーバーライズ
			if (_noDamageTimer > 0.0f) {
				_noDamageTimer -= Time.deltaTime;
				_damageValue = 0;
			}

			//被ダメージ
			if (_damageValue > 0) {
				// An active damage error doubles the hit, e.g. 120 becomes 240.
				if (_errDamTimer > 0.0f) {
					_damageValue *= 2;
				}

				if (_isMine) {
					forcefeedbackManage._powOneshot += _damageValue * 0.0001f;
					_machineStatus._currentHealth -= _damageValue;
					if (_machineStatus._currentHealth < 0) _machineStatus._currentHealth = 0;

					playerParameter._currentHealth = _machineStatus._currentHealth;

					//吸収系
					if (_machineStatus._absorbEnergy > 0) {
						Debug.Log(_machineStatus._absorbEnergy + "_" + _damageValue);
						// _absorbEnergy is a percentage of damage returned as energy: absorb 20
						// with 150 damage adds 30, capped at max energy.
						playerParameter._currentEnergy += (_machineStatus._absorbEnergy * 0.01f) * _damageValue;
						if (playerParameter._currentEnergy > _machineStatus._maxEnergy) playerParameter._currentEnergy = _machineStatus._maxEnergy;
					}


					//減速処理
					if (_shockVec.sqrMagnitude < 1000.0f) {
						Vector3 _brakeVec = -_myRigid.velocity * _shockWeight * 0.008f;
						_myRigid.AddForce(_brakeVec * 10,ForceMode.Impulse);
					} else {
                        Debug.Log("Shock Value: " + (_shockVec * 30 * _shockWeight).magnitude);
						_myRigid.AddForce(_shockVec * 30 * _shockWeight,ForceMode.Impulse);
						StartCoroutine(angularVelocityReduce());
					}
					_shockVec = new Vector3(0,0,0);
					
					//画面演出

					float _damRate = (float)_damageValue / playerParameter._maxHealth;
					camFlash._flashSw = true;
					if (_damRate >= 0.3f) {
						camFlash._shakeSw = true;
						camFlash._shakePos = new Vector3(0.3f,0.3f,0.3f);
						camFlash._shakeMagnitude = 1.5f;
						camFlash._noiseSw = true;
					}else if (_damRate >= 0.1f) {
						camFlash._shakeSw = true;
						camFlash._shakePos = new Vector3(0.1f,0.1f,0.1f);
						camFlash._shakeMagnitude = 1.0f;
					}

					_prc._damage = _damageValue * 0.5f;

					//音声演出

					if (_damRate >= 0.3f) {
						_sound._damageLarge.Play();
						SoundManager.Instance.PlayVoice(config._voiceType,6);
					}else{
						_sound._damage.Play();
						// The integer Random.Range excludes the upper bound, so this plays voice 4
						// or 5.
						SoundManager.Instance.PlayVoice(config._voiceType,Random.Range(4,6));
					}

					_damageValue = 0;

				}else{
					_machineStatus._currentHealth -= _damageValue;
					if (_machineStatus._currentHealth < 0) _machineStatus._currentHealth = 0;

					//吸収系
					if (_machineStatus._absorbEnergy > 0) {
						_machineStatus._currentEnergy += (_machineStatus._absorbEnergy * 0.01f) * _damageValue;
						if (_machineStatus._currentEnergy > _machineStatus._maxEnergy) _machineStatus._currentEnergy = _machineStatus._maxEnergy;
					}
					float _damRate = (float)_damageValue / _machineStatus._maxHealth;
					if (_damRate >= 0.3f) {
						_sound._damageLarge.Play();
					}else{
						_sound._damage.Play();
					}

					//減速処理
					if (_shockVec.sqrMagnitude < 1000.0f) {
						Vector3 _brakeVec = -_myRigid.velocity * _shockWeight * 0.008f;
						_myRigid.AddForce(_brakeVec * 10,ForceMode.Impulse);
					} else {
						_myRigid.AddForce(_shockVec * 30 * _shockWeight,ForceMode.Impulse);
						StartCoroutine(angularVelocityReduce());
					}
					_shockVec = new Vector3(0,0,0);

					_damageValue = 0;
				}
			}

			#region OrErrorLift
			// Each error timer counts down to 0. For the local player it is published as the
			// fraction still remaining, from 1 down to 0.
			if (_errBstTimer > 0) {
				_errBstTimer -= Time.deltaTime;
				if (_errBstTimer < 0.0f) _errBstTimer = 0.0f;
				if (_isMine) {
					commonVariables._systemErrorAmounts[0] = _errBstTimer / (750.0f / _machineStatus._processingSpeed);
				}
			}
			if (_errDamTimer > 0) {
				_errDamTimer -= Time.deltaTime;
				if (_errDamTimer < 0.0f) _errDamTimer = 0.0f;
				if (_isMine) {
					commonVariables._systemErrorAmounts[1] = _errDamTimer / (750.0f / _machineStatus._processingSpeed);
				}
			}
			if (_errOrTimer > 0) {
				_errOrTimer -= Time.deltaTime;
				if (_errOrTimer < 0.0f) _errOrTimer = 0.0f;
				if (_isMine) {
					commonVariables._systemErrorAmounts[2] = _errOrTimer / (750.0f / _machineStatus._processingSpeed);
				}
			}
			#endregion
		
			//デバッグ用自滅
			if (config._usingDebug) {
				if (Input.GetKeyDown(KeyCode.F4)) {
					_machineStatus._currentHealth = 0;

					// With the 1 added on destruction this totals 50 breaks.
					playerParameter._acvBreakCount += 49;	//デバッグ用撃破数50
				}
			}

			//HPが0になったので、条件を整理して動作
			//任意のタイミングで最低限のHPに戻して、シールドを張って復帰する
			//復帰したらパワータイムは終わる
			if (_machineStatus._currentHealth <= 0 && !_machineStatus._enabledOverride) {
            
				if (_rebirthTimer > 6.0f) {

					// In race mode 3, remote machines are removed rather than respawned.
					if (commonVariables._raceMode == 3 && !_isMine) {
						Object.Destroy(this.gameObject);
						this.gameObject.SetActive(false);
						return;
					}

					_machineStatus._currentHealth = _machineStatus._maxHealth;

					_noDamageTimer = 5.0f;
					_autoCruise._forceReturnFlag = true;

					// A short error time after respawn makes each error timer run out within 0.1
					// seconds.
					_errBstTimer = 0.1f;
					_errDamTimer = 0.1f;
					_errOrTimer = 0.1f;

					if (_isMine) {

						//PVPのエフェクト
						//デスマッチのエフェクト
						vanishHex._forceHexEffect = true;

						SoundManager.Instance.PlayVoice(config._voiceType,10);
					}
				} else if (_rebirthTimer > 0.2f) {
					if (_isMine) Time.timeScale = 1.0f;
				} else {

					//復帰直前だったら、実行する
					if (_rebirthTimer == 0.0f) {
						if (_isMine) {
							Time.timeScale = 0.2f;

							//演出用
							SoundManager.Instance.PlayVoice(config._voiceType,9);
							forcefeedbackManage._powOneshot += 3.0f;

							playerParameter._acvBreakCount += 1;
							if (playerParameter._acvBreakCount >= 250) {
								SteamAchievements.UnlockAchievement("ACHIEVEMENT_14");
							}else if (playerParameter._acvBreakCount > 0) {
								SteamAchievements.UnlockAchievement("ACHIEVEMENT_13");
							}

						}else{
							racingUI._mesNumber = 1;
							// Drops the first character of this object's name for the kill
							// message.
							racingUI._mesTargetName = this.gameObject.name.Substring(1);

							if (commonVariables._raceMode == 3) {
								//デスマッチなので、残り時間を前機体分減らす
								commonVariables._tatkTime -= 10.0f;
								//ここで復帰を実行。最後の復帰演出だけ無くすために
								_rebirthTimer = 1.0f;
							}
						}
						_sound._breakSnd.Play();

					}
				}

				_rebirthTimer += Time.deltaTime;
			} else {
				_rebirthTimer = 0.0f;
			}

			#region 変形系
			//RS変形動作
			if (_isMine && !_isShifting) {

				// Mirrors health into the UI state every frame except during a shift, when
				// reverseShift sets it.
				playerParameter._currentHealth = _machineStatus._currentHealth;
				playerParameter._maxHealth = _machineStatus._maxHealth;

				if (Input.GetButtonDown("reverseShift") && !commonVariables._enabledOverride && !commonVariables._preOverride && _machineStatus._isBldAtk == 0 && commonVariables._useReverseshift && playerParameter._currentHealth > 0 && !_machineStatus._currentyAutoDrive) {
					
					//OR用にエネルギー一時保管
					_machineStatus._currentEnergy = playerParameter._currentEnergy;

					_isShifting = true;
					_machineStatus._isShifting = _isShifting;

					commonVariables._rsProgress = 1.0f;

					//シフト開始をRPC通知
					if (!PhotonNetwork.offlineMode) {
						// Sends the form from before the flip. syncShift on other clients sets
						// that value and reverseShift flips it, so all clients end in the same
						// form.
						_sender._pv.RPC("syncReverseShift",PhotonTargets.Others,_currentFormIsMain);
					}

					forcefeedbackManage._powOneshot += 0.7f;
					//実質変形動作
					StartCoroutine(reverseShift());

				}
			}
			#endregion

			//ダメージ処理の発信基準
			if (_bltAtk > 0) {

				//単体プレイ時専用
				if (PhotonNetwork.offlineMode) {
					_damageValue = _bltAtk;
					_shockVec = _bltVec;
					_shockWeight = _bltWeight;
				}else{	//対戦時専用
					//型が1のとき＝当たった弾が爆撃だった等、RPCで通達が必要なとき
					if (_bltType == 1) {
						if (_bltOwner != null) sendHitAlert(_bltOwner);

						_damageValue = _bltAtk;
						_shockVec = _bltVec;
						_shockWeight = _bltWeight;
					} else {	//通常射撃。入力者単独の権利探査
						// For player-owned views, only the client that fired the bullet, or any
						// client for an ownerless bullet, reports the hit to the view owner. The
						// owner's own client applies nothing here.
						if (!_sender._pv.isSceneView) {
							if (!_sender._pv.isMine && _bltOwner == PhotonNetwork.player) {
								sendDamAlert();
								sendDamage(_bltAtk,_bltVec,_bltWeight);
							} else if (!_sender._pv.isMine && _bltOwner == null) {
								sendDamAlert();
								sendDamage(_bltAtk,_bltVec,_bltWeight);
							}
						} else {	//シーンビュー専用
							// On scene-view (CPU) machines the shooter sends damage to the master
							// client, and the master applies other hits itself.
							if (_bltOwner == PhotonNetwork.player) {
								sendDamageCPU(_bltAtk,_bltVec,_bltWeight);
							} else if (PhotonNetwork.isMasterClient){
								_damageValue = _bltAtk;
								_shockVec = _bltVec;
								_shockWeight = _bltWeight;
							}
						}
					}
				}

				// 混在タイプの設定。
				if (_bltType != 2 && _bltObj != null) Destroy(_bltObj);
				_bltAtk = 0;
			}

		}
		
	}

	void OnCollisionEnter(Collision col) {
		//壁に当たったとき
		if (col.gameObject.layer == 14) {
			_autoCruise._forceReturnFlag = true;
		} else {
			// Compares the collider's name from its sixth character with this object's name from
			// its second, ignoring bullets whose suffix matches this machine.
			if (col.gameObject.name.Substring(5) != this.name.Substring(1)) {
				if (col.gameObject.GetComponent<bulletSystem>() != null) {
					bulletSystem _objBlt = col.gameObject.GetComponent<bulletSystem>();

					_bltType = _objBlt._wepType;
					_bltAtk = _objBlt._wepPow;
					_bltOwner = _objBlt._owner;
					_bltMine = _objBlt._myBullet;
					_bltWeight = _objBlt._mass;
					_bltVec = _objBlt._startVec;
					_bltObj = col.gameObject;

					//エラー系処理
					if (_sender._pv.owner == PhotonNetwork.player || PhotonNetwork.offlineMode) {
						float _errMaxTime = 750.0f / _machineStatus._processingSpeed;

						if (_objBlt._errBst && _errBstTimer == 0.0f) _errBstTimer += _errMaxTime;
						if (_objBlt._errDam && _errDamTimer == 0.0f) _errDamTimer += _errMaxTime;
						if (_objBlt._errOr && _errOrTimer == 0.0f) _errOrTimer += _errMaxTime;
					}

					if (_isMine) { 
						//単体プレイ時
						if (PhotonNetwork.offlineMode) {
							commonVariables._uiDam = true;
						} else {
							//通信対戦時
							if (_bltType == 1) {
								commonVariables._uiDam = true;
								// Online, the victim's client destroys type 1 and other non-type-2
								// bullets immediately.
								Destroy(col.gameObject);
							}else if (_bltType != 2) {
								Destroy(col.gameObject);
							}
						}
					} else {
						//単体プレイ時
						if (PhotonNetwork.offlineMode) {
							if (_bltMine) {
								commonVariables._uiHit = true;
							}
						} else {	//通信対戦時
							if (_bltType != 1 && _bltMine && _bltOwner == PhotonNetwork.player) {
								commonVariables._uiHit = true;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Queues damage that arrives without a collision. The zero shock vector takes the light-hit
	/// branch with weight 0, so it adds no impulse.
	/// </summary>
	public void nonHitDam(int _pow,bool _isMyAtk,PhotonPlayer _owner) {
		if (PhotonNetwork.offlineMode) {
			if (_isMine) {
				commonVariables._uiDam = true;
			}
			if (_isMyAtk) {
				commonVariables._uiHit = true;
			}
		} else {
			if (_isMine) {
				commonVariables._uiDam = true;
			}
			sendHitAlert(_owner);
		}

		_damageValue = _pow;
		_shockVec = Vector3.zero;
		_shockWeight = 0.0f;
	}

	IEnumerator angularVelocityReduce () {
		yield return null;
		// Waits one frame so the impulse has applied, then zeroes pitch and roll spin and keeps
		// 20% of yaw.
		_myRigid.angularVelocity = new Vector3(0,_myRigid.angularVelocity.y * 0.2f,0);
	}
    
	/// <summary>
	/// Flips the form and keeps the health ratio across the swap of main and sub max health:
	/// 600/1000 with a sub max of 800 gives 480. Energy is scaled by the new form's element 5 of
	/// its backup array. The machine is rebuilt with boost and weapons locked for 1.5 seconds,
	/// motion blur returns 2.5 seconds later, and _isShifting clears a frame after that.
	/// </summary>
	IEnumerator reverseShift () {

		//RSフェーズ最初
		_sound._breakSnd.Play();

		#region 変形系
		_currentFormIsMain = !_currentFormIsMain;
		float _shieldRatio = _machineStatus._currentHealth / (float)_machineStatus._maxHealth;
        Debug.Log("Ratio: " + _shieldRatio);

		int _tmpShield = _machineStatus._maxHealth;
		_machineStatus._maxHealth = _machineStatus._maxHealthSub;
		_machineStatus._maxHealthSub = _tmpShield;
		_machineStatus._currentHealth = Mathf.RoundToInt(_machineStatus._maxHealth * _shieldRatio);

		// Uses the energy stored when the shift began, or whatever _machineStatus holds when
		// started through syncShift.
		float _energyRatio = _machineStatus._currentEnergy / _machineStatus._maxEnergy;
		Debug.Log("E-Ratio: " + _energyRatio);
		if (_currentFormIsMain) {
			_machineStatus._currentEnergy = _energyRatio * _machineStatus._rsParamBackupMain[5];
		}else{
			_machineStatus._currentEnergy = _energyRatio * _machineStatus._rsParamBackupSub[5];
		}
        
		_machineStatus.getBackupStatus(_currentFormIsMain);

		//本人なら、状態を送信する
		if (_isMine) {
			playerParameter._maxHealth = _machineStatus._maxHealth;
			playerParameter._currentHealth = _machineStatus._currentHealth;
			playerParameter._maxEnergy = _machineStatus._maxEnergy;
			playerParameter._currentEnergy = _machineStatus._currentEnergy;
		}

		//使用機体の変形動作
		if (_isMine) {
			if (_currentFormIsMain) {
				_buildMachine._partsCode = playerParameter._partsCodeMain;
				_buildWepL._partsCode = playerParameter._wepLCodeMain;
				_buildWepR._partsCode = playerParameter._wepRCodeMain;
				_buildData._colorCode = playerParameter._colorMain;
			}else{
				_buildMachine._partsCode = playerParameter._partsCodeSub;
				_buildWepL._partsCode = playerParameter._wepLCodeSub;
				_buildWepR._partsCode = playerParameter._wepRCodeSub;
				_buildData._colorCode = playerParameter._colorSub;
			}
		}else{
			if (_currentFormIsMain) {
				_buildMachine._partsCode = _buildData._partsCodeMain;
				_buildWepL._partsCode = _buildData._wepLCodeMain;
				_buildWepR._partsCode = _buildData._wepRCodeMain;
				_buildData._colorCode = _buildData._colorMain;
			}else{
				_buildMachine._partsCode = _buildData._partsCodeSub;
				_buildWepL._partsCode = _buildData._wepLCodeSub;
				_buildWepR._partsCode = _buildData._wepRCodeSub;
				_buildData._colorCode = _buildData._colorSub;
			}
		}
		// Flags the machine and both weapon builders to rebuild from the part codes just assigned.
		_buildMachine._rebuildSw = true;
		_buildWepL._rebuildSw = true;
		_buildWepR._rebuildSw = true;

		commonVariables._alwaysRepaintMode = true;
		
		//重くなるかもしれないけど、分解演出中はVRエフェクト外す
		if (_isMine) {
			myMblr.enabled = false;
		}
		_machineStatus._lockBst = true;
		_machineStatus._lockLwep = true;
		_machineStatus._lockRwep = true;

		_rsExploder.Explode(this.transform);
		//名前を一時隠す
		commonVariables._astNames = new string[3];
		if (_isMine) {
			playerParameter._currentEnergy = _machineStatus._currentEnergy;
		}
		// Weapons are emptied and set to fire heat both before and after the wait, so nothing
		// fires mid-rebuild.
		_wepL._currentEnergy = 0;
		_wepL._currentHeat = _wepL._wepFireHeat;
		_wepR._currentEnergy = 0;
		_wepR._currentHeat = _wepR._wepFireHeat;
		
		yield return new WaitForSeconds(1.5f);
		
		//リビルド終了後
		_wepL._currentEnergy = 0;
		_wepL._currentHeat = _wepL._wepFireHeat;
		_wepR._currentEnergy = 0;
		_wepR._currentHeat = _wepR._wepFireHeat;

		commonVariables._alwaysRepaintMode = false;

		_machineStatus._lockBst = false;
		_machineStatus._lockLwep = false;
		_machineStatus._lockRwep = false;

		camFlash._flashSw = true;

		#endregion

		
		_machineStatus._isShifting = false;

		yield return new WaitForSeconds(2.5f);
		//重くなるかもしれないけど、分解演出終了後はVRエフェクト戻す
		if (config._gMotionBlur == 2 && _isMine) {
			myMblr.enabled = true;
		}
		
		//戻り条件
		yield return null;
		_isShifting = false;
    }

	/// <summary>
	/// Receives the sender's pre-flip form; reverseShift then flips it to match the sender.
	/// </summary>
	public void syncShift(bool isMain) {
		_currentFormIsMain = isMain;
		StartCoroutine(reverseShift());
	}

	
	public void sendDamAlert () {
		// Sends to the owner of this photon view; sendDamage below does the same with damage,
		// vector and weight, while sendDamageCPU targets the master client.
		_sender._pv.RPC("sendDam",_sender._pv.owner);
	}
	public void sendHitAlert (PhotonPlayer _player) {
		_sender._pv.RPC("sendHit",_player);
	}
	public void sendDamage (int d, Vector3 v, float w) {
		_sender._pv.RPC("sendDamage",_sender._pv.owner,d,v,w);
	}
	public void sendDamageCPU (int d,Vector3 v,float w) {
		_sender._pv.RPC("sendDamage",PhotonTargets.MasterClient,d,v,w);
	}
}
