/*
 * Acts as the AI trigger for a weapon: each frame on the owning client or offline, it sets
 * _weaponSystem._requetFire from the weapon type and machineStatus lock data. Aimed weapons ask to
 * fire only after the lock has stayed within the angle tolerance longer than _wepFireDelay; any
 * failing frame clears the request and resets the delay. On other clients the request is forced to
 * false.
 */
using UnityEngine;

public class autoWeaponControl : MonoBehaviour {
	//スクリプト
	public machineStatus _machineStatus;	
	public weaponSystem _weaponSystem;
	
	//武器ごとの発射遅延
	public float _wepFireDelay;
	/// <summary>
	/// Grows only over consecutive frames that pass; a single failing frame resets it to 0, so the
	/// delay must be met without a break.
	/// </summary>
	private float _delayTimer;	
	
	//命中精度
	public float _wepAccuracy = 50;

	void Start () {

	}
	
	void Update () {
		//オフラインモードならaiとしてコントロールする
		if(PhotonNetwork.offlineMode || (!PhotonNetwork.offlineMode && _machineStatus._photonview.isMine)){
			//武器ごとの処理
			if(_weaponSystem._wepType == 0){
				//ロックオン武器
				if(_weaponSystem._wepLockonable){
					if(_machineStatus._lockTarget != null && _machineStatus._lockProgress >= 1.0f){
						if(0.6f - (_wepAccuracy * 0.006f) >= Mathf.Abs(_machineStatus._lockonAngle)){
							_delayTimer += Time.deltaTime;
							if(_delayTimer > _wepFireDelay){
								_weaponSystem._requetFire = true;
							}
						}else{
							_weaponSystem._requetFire = false;
							_delayTimer = 0;
						}
					}else{
						_weaponSystem._requetFire = false;
						_delayTimer = 0;
					}
				}else{
					if(_weaponSystem._wepHomingable){
						if(_machineStatus._lockTarget != null && _machineStatus._lockProgress >= 1.0f){
							// Homing weapons use a fixed tolerance of 0.48, whatever _wepAccuracy
							// is.
							if(0.48f >= Mathf.Abs(_machineStatus._lockonAngle)){
								_delayTimer += Time.deltaTime;
								if(_delayTimer > _wepFireDelay){
									_weaponSystem._requetFire = true;
								}
							}else{
								_weaponSystem._requetFire = false;
								_delayTimer = 0;
							}
						}else{
							_weaponSystem._requetFire = false;
							_delayTimer = 0;
						}
					}else{
						//非誘導
						if(_machineStatus._lockTargetBehind != null || _machineStatus._lockTarget != null){
							_weaponSystem._requetFire = true;
						}else{
							_weaponSystem._requetFire = false;
						}
					}
				}
			}else if(_weaponSystem._wepType == 1){
				//にぎりつぶす（腕）
				if(_weaponSystem._wepHomingable){
					if(_machineStatus._lockTarget != null && _machineStatus._lockProgress >= 1.0f){
						if(0.48f >= Mathf.Abs(_machineStatus._lockonAngle)){
							_delayTimer += Time.deltaTime;
							if(_delayTimer > _wepFireDelay){
								_weaponSystem._requetFire = true;
							}
						}else{
							_weaponSystem._requetFire = false;
							_delayTimer = 0;
						}
					}else{
						_weaponSystem._requetFire = false;
						_delayTimer = 0;
					}
				}else{
					// The non-homing arm fires only at a target behind while the machine is
					// turned.
					if(_machineStatus._lockTargetBehind != null && _machineStatus._isTurned){
						_weaponSystem._requetFire = true;
					}else{
						_weaponSystem._requetFire = false;
					}
				}
			}else if(_weaponSystem._wepType == 2){
				//キック
				if(_machineStatus._lockTarget != null && _machineStatus._lockProgress >= 0.5f && !_machineStatus._isTurned){
					float _distance = Vector3.Distance(gameObject.transform.position, _machineStatus._lockTarget.transform.position);
					if(_distance <= 100){
						float _currentEnPercent = _machineStatus._currentEnergy / _machineStatus._maxEnergy;
						if(_currentEnPercent > 0.75f){
							_weaponSystem._requetFire = true;
						}else{
							_weaponSystem._requetFire = false;
						}
					}else{
						_weaponSystem._requetFire = false;
					}
					_machineStatus._lockTargetRange = _distance;
				}else{
					_weaponSystem._requetFire = false;
				}
			}else{
				//近距離攻撃
				if(_machineStatus._lockTargetBehind != null || _machineStatus._lockTarget != null){
					_weaponSystem._requetFire = true;
				}else{
					_weaponSystem._requetFire = false;
				}
			}
		}else{
			//既定値はfalse
			_weaponSystem._requetFire = false;
		}
	}
}
