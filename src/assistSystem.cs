/*
 * Runs one assist ability slot on a machine. The local player triggers it with the "assist" button
 * numbered _usingKeyNum, and an AI coroutine triggers it on non-local machines. Either path spends
 * a charge, restarts the reload and runs the behaviour picked by _type: 0 cannon shot, 1 timed
 * auto-drive, 2 self-destruct blast, 3 charged laser. initializeAst, called from Start, caches the
 * root machine's components and seeds the charges. Charges live in machineStatus arrays per main
 * or sub form and are mirrored into commonVariables for the local UI. Cannon and blast shots reach
 * other clients through the "syncAssist" RPC, and the laser through "syncAssistLaser".
 */
using UnityEngine;
using System.Collections;

public class assistSystem : MonoBehaviour {
	//共通の情報
	[HideInInspector] public string _name;			//アビリティ名
	[HideInInspector] public bool _isStackable;		//スタッカブルかどうか
	/// <summary>
	/// One-based: it names the input button ("assist" + number), and minus one it indexes every
	/// per-slot array (charges, UI arrays, AI lock flags, sender slots).
	/// </summary>
	[HideInInspector] public int _usingKeyNum;		//発動の際に使用するキー番号
	[HideInInspector] public int _usableNum;		//最大使用可能回数
	[HideInInspector] public float _reloadTime;		//リロード時間
	/// <summary>
	/// Counts down from _reloadTime and is clamped at 0; activation requires exactly 0, which the
	/// clamp guarantees is reached.
	/// </summary>
	private float _reloadTimer;										//リロード時間を計測するタイマー
	
	//アビリティの種類
	[HideInInspector] public int _type;				//アビリティ番号
	
	//拡張情報
	[HideInInspector] public float _val01;
	/// <summary>
	/// _val01 is the bomb power for types 0 and 2 and is overwritten with laser damage for type 3,
	/// _val02 scales the cannon impulse along the muzzle's up axis, and _val03 is the auto-drive
	/// length in seconds.
	/// </summary>
	[HideInInspector] public float _val02;
	[HideInInspector] public float _val03;
	
	//本体に必要なもの
	[HideInInspector] public Animator _anim;			//アニメーター
	
	//本体の情報から取ってくるもの
	public bool _isMine;						//本体が自キャラのものか
	/// <summary>
	/// Refreshed each Update from the current form's array; the AI coroutine reads this cached
	/// copy, so it sees the value from the last frame in which the input block ran.
	/// </summary>
	private int _remaining;						//本体の所持アビリティ残機

	//プロジェクト情報から来るもの
	public ParticleSystem _fireEffects;			//発射炎エフェクト
	public GameObject _chargeEffects;			//重力砲の発射シークエンス時エフェクト
	public GameObject _laserEffects;			//重力砲の発射時エフェクト
	public string _bulletName;					//発射体リソース名
	public GameObject _fireMouse;				//隕石発射口
	
	//重力砲用の情報
	private bool _isRunningLaser;		//すでにレーザーを発射中か
	public LayerMask _laserMask;		//レーザーが感知するレイヤー
	/// <summary>
	/// Names of colliders already hit during one laser burst (six slots), so each object takes
	/// damage at most once per burst.
	/// </summary>
	private string[] _laserMultiHitSaver;	//レーザー起動時にキーとなるオブジェクト名を保管しておく
	
	//本体から来るもの
	private machineStatus _status;		//本体情報
	private statusManagement _sManage;	//本体情報2
	private photonSender _sender;		//本体通信
	private float _timer;				//タイマー
	/// <summary>
	/// Set when this slot starts auto-drive and cleared once the shared countdown reaches 0, so the
	/// countdown is decremented here only for an auto-drive started by this slot.
	/// </summary>
	private bool _adStart;				//AD起動を1フレームにつき1度しか呼ばないためのスイッチ
	
	//サウンドエフェクト
	public AudioSource _actSound;		//アビリティ使用の際のサウンド
	
	/// <summary>
	/// Nothing initialises outside place 1. The reload starts full, so a fresh slot waits one whole
	/// _reloadTime before its first use.
	/// </summary>
	private void Start () {
		if(commonVariables._currentPlace == 1){
			//初期化処理
			initializeAst();
			_reloadTimer = _reloadTime;
		}
	}
	
	private void Update () {
		//メイン処理
		if(commonVariables._currentPlace == 1){
			if(_status != null){
				// Input, the auto-drive countdown and laser hits all pause outside the START and
				// PLAYING race states.
				if(commonVariables._cv_raceStatus == (int)tmpRaceStatus.START || commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING){
					if(_status._currentHealth > 0 || _status._enabledOverride){
						// The slot works while health is above 0, or at 0 if the override is
						// enabled, and it is always blocked while shifting.
						if(!_status._isShifting){
							//アビリティ使用ボタンの入力を判定
							_reloadTimer -= Time.deltaTime;
							if(_reloadTimer < 0){
								_reloadTimer = 0;
							}

							if(_isMine){
								// Reload progress as a percent: _reloadTime 10 and _reloadTimer
								// 2.5 give 100 - RoundToInt(25) = 75.
								commonVariables._astReloading[_usingKeyNum - 1] = 100 - Mathf.RoundToInt(_reloadTimer * 100 / _reloadTime);
							}
							_remaining = 0;
							// Each form keeps its own charge array, so switching forms switches
							// which count is read and spent.
							if(_sManage._currentFormIsMain){
								_remaining = _status._astRemaining[_usingKeyNum - 1];
							}else{
								_remaining = _status._astRemainingSub[_usingKeyNum - 1];
							}
							
							//ボタンが押された
							if(_isMine && Input.GetButtonDown("assist" + _usingKeyNum) && _reloadTimer == 0  && _remaining > 0){
								//アビリティが使用可能な場合
								//リロード開始
								_reloadTimer = _reloadTime;
								// The reload was restarted before this branch. Type 1 undoes it
								// when auto-drive is refused, so a refused press costs neither a
								// charge nor reload time.
								if(_type == 0){
									//通常砲
									subUsableNum();
									StartCoroutine(fireCannonProcess());
									forcefeedbackManage._powOneshot ++;
								}else if(_type == 1){
									//自動操縦
									if(!commonVariables._preOverride && !commonVariables._enabledOverride && !_status._currentyAutoDrive){
										subUsableNum();
										enableAutoDrive();
									}else{
										_reloadTimer = 0;
									}
								}else if(_type == 2){
									//自爆装置
									subUsableNum();
									selfDestruct();
									forcefeedbackManage._powOneshot ++;
								}else if(_type == 3){
									//重力砲
									subUsableNum();
									StartCoroutine(fireGravCannon());
								}
							}
						}
					}
					
					// Drives the UI countdown that autoDrive set to _val03; it runs every frame
					// regardless of health or shifting.
					if(_adStart){
						commonVariables._astAutoDriveRemaining -= Time.deltaTime;
						if(commonVariables._astAutoDriveRemaining < 0){
							commonVariables._astAutoDriveRemaining = 0;
							_adStart = false;
						}
					}
					
					//重力砲用の処理
					if(_isRunningLaser){
						RaycastHit hit;
						// Each frame of the burst sweeps a sphere of radius 2 up to 9999 units
						// from the muzzle along its forward axis, against _laserMask only.
						if(Physics.SphereCast(_fireMouse.transform.position, 2, _fireMouse.transform.forward, out hit, 9999, _laserMask)){
							Debug.Log(hit.collider.name);
							bool _mChk = false;
							// A hit counts only if its name is not in this burst's list and is not
							// the caster's own root object.
							for(int i = 0; i < 6; i ++){
								if(_laserMultiHitSaver[i] == hit.collider.name){
									_mChk = true;
									break;
								}
							}
							if(hit.collider.name == _status.gameObject.name){
								_mChk = true;
							}
							//オブジェクト名で複数ヒットチェック
							if(!_mChk){
								Debug.Log("#SCC hit");
								// Stores the name in the first empty or null slot; when all six
								// are filled the name is not stored.
								for(int i = 0; i < 6; i ++){
									if(_laserMultiHitSaver[i] == string.Empty || _laserMultiHitSaver[i] == null){
										_laserMultiHitSaver[i] = hit.collider.name;
										break;
									}
								}
								
								GameObject _target = hit.collider.gameObject;
								// Damage is half the caster's max health. Max 800 gives 400 damage
								// and an impulse of 400 along the direction from this object to
								// the target, credited to the sender's owner.
								_val01 = _status._maxHealth * 0.5f;
								statusManagement _tSm = _target.GetComponent<statusManagement>();
								_tSm.nonHitDam(Mathf.RoundToInt(_val01), _isMine, _sender._pv.owner);
								Rigidbody _tR = _target.GetComponent<Rigidbody>();
								Vector3 _vec = (_target.transform.position - transform.position).normalized;
								_tR.AddForce(_vec * _val01, ForceMode.Impulse);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Every component is read from the transform root, which must carry machineStatus,
	/// machineInitialize and statusManagement.
	/// </summary>
	private void initializeAst () {
		//本体の情報を初期化
		_status = transform.root.GetComponent<machineStatus>();
		_isMine = _status.gameObject.GetComponent<machineInitialize>()._isMine;
		_sManage = _status.gameObject.GetComponent<statusManagement>();
		// Only these types send RPCs or spawn owned bombs; type 1 never touches _sender, so it is
		// not fetched.
		if(_type == 0 || _type == 2 || _type == 3){
			//特定のアビをしようするキャラはsenderコンポの情報も取得する
			_sender = _status.gameObject.GetComponent<photonSender>();
			Debug.Log(_sender.gameObject.name);
		}
		// Charges reset to _usableNum only while the race status is 1 or lower; at later statuses
		// the stored count is kept.
		if(commonVariables._cv_raceStatus <= 1){
			if(_sManage._currentFormIsMain){
				_status._astRemaining[_usingKeyNum - 1] = _usableNum;
			}else{
				_status._astRemainingSub[_usingKeyNum - 1] = _usableNum;
			}
		}

		if(_isMine){
			//処理中のアビリティをUIに登録
			commonVariables._astNames[_usingKeyNum - 1] = _name;
			if(_sManage._currentFormIsMain){
				commonVariables._astRemanings[_usingKeyNum - 1] = _status._astRemaining[_usingKeyNum - 1];
			}else{
				commonVariables._astRemanings[_usingKeyNum - 1] = _status._astRemainingSub[_usingKeyNum - 1];
			}
			commonVariables._astMaxNum[_usingKeyNum - 1] = _usableNum;
		}else{
			// The AI runs only offline or on the client that owns a scene-owned view, so one
			// client drives each AI slot.
			if(PhotonNetwork.offlineMode || (_status._photonview.isSceneView && _status._photonview.isMine)){
				//AI初期化
				StartCoroutine(aiAssistControl());
			}
		}
		//アビリティが特定の値の場合は初期化用メソッドを起動
		if(_type == 3 ){
			// Puts this component in the sender's _assist array at the same index that
			// fireGravCannon sends in its RPC.
			_laserMultiHitSaver = new string[6];
			_sender._assist[_usingKeyNum - 1] = this;
		}
	}
	
	/// <summary>
	/// No lower bound is applied. The input and AI paths call it only after _remaining &gt; 0, and
	/// syncSGC calls it unchecked to stay in step with the firing client.
	/// </summary>
	private void subUsableNum(){
		//使用可能回数から引く処理
		if(_sManage._currentFormIsMain){
			_status._astRemaining[_usingKeyNum - 1] -= 1;
			if(_isMine){
				commonVariables._astRemanings[_usingKeyNum - 1] = _status._astRemaining[_usingKeyNum - 1];
			}
		}else{
			_status._astRemainingSub[_usingKeyNum - 1] -= 1;
			if(_isMine){
				commonVariables._astRemanings[_usingKeyNum - 1] = _status._astRemainingSub[_usingKeyNum - 1];
			}
		}
	}
	
	/// <summary>
	/// The shot inherits the machine's motion. Velocity (0,0,50), _val02 30 and a muzzle up axis of
	/// (0,0,1) give an impulse of (0,0,80).
	/// </summary>
	private IEnumerator fireCannonProcess () {
		//通常砲用の処理
		_actSound.Play();
		if(_isMine){
			//自キャラの場合のみカメラ効果処理を起動する
			camFlash._shakeSw = true;
			camFlash._shakePos = new Vector3(0.0f, 0.0f, 0.1f);
			camFlash._shakeMagnitude = 16;
			camFlash._flashSw = true;
		}
		//共通処理
		_fireEffects.Play(true);
		_anim.SetInteger("act",1);
		Vector3 _targetVec = _status.gameObject.GetComponent<Rigidbody>().velocity + _fireMouse.transform.TransformDirection(Vector3.up) * _val02;
		GameObject _obj = Instantiate(Resources.Load("models/bullets/" + _bulletName),
									 _fireMouse.transform.position,
									 Quaternion.identity)
									 as GameObject;
		nonHitBombSystem _nhbs = _obj.GetComponent<nonHitBombSystem>();
		_nhbs._pow = _val01;
		_nhbs._isMine = _isMine;
		// The sender's owner is stored on the bomb, and the same owner is passed with laser
		// damage, so hits are credited to this machine's player.
		_nhbs._owner = _sender._pv.owner;
		_obj.GetComponent<Rigidbody>().AddForce(_targetVec, ForceMode.Impulse);

		//ネットワークへ送信
		_sender._pv.RPC(
			"syncAssist",
			PhotonTargets.Others,
			_fireMouse.transform.position,
			_targetVec,
			"models/bullets/" + _bulletName,
			_val01
		);
		
		// After the RPC, other clients spawn the same resource at the sent position and velocity.
		// The act parameter then stays at 1 for two seconds.
		yield return new WaitForSeconds(2);
		_anim.SetInteger("act",0);
	}
	
	/// <summary>
	/// Only the local machine can start auto-drive; the AI coroutine has no type 1 branch.
	/// </summary>
	private void enableAutoDrive () {
		if(_isMine){
			SoundManager.Instance.PlaySE(13);
			StartCoroutine(autoDrive());
		}
	}
	
	/// <summary>
	/// Swaps movingPlayer for autoCruise for _val03 seconds. _currentyAutoDrive blocks a second
	/// activation in Update until the swap is undone.
	/// </summary>
	private IEnumerator autoDrive() {
		movingPlayer _mp = _status.gameObject.GetComponent<movingPlayer>();
		autoCruise _ac = _status.gameObject.GetComponent<autoCruise>();
		_mp.enabled = false;
		_ac._enebledAutocruise = true;
		_adStart = true;
		commonVariables._astAutoDriveRemaining = _val03;
		_status._currentyAutoDrive = true;
		yield return new WaitForSeconds(_val03);
		_mp.enabled = true;
		_ac._enebledAutocruise = false;
		_status._currentyAutoDrive = false;
	}

	/// <summary>
	/// Same spawn and RPC as the cannon, but the bomb gets no impulse and the RPC sends
	/// Vector3.zero as its velocity.
	/// </summary>
	private void selfDestruct() {
		if(_isMine){
			//自キャラの場合のみカメラ効果処理を起動する
			camFlash._shakeSw = true;
			camFlash._shakePos = new Vector3(0.02f, 0.02f, 0.08f);
			camFlash._shakeMagnitude = 30;
			camFlash._flashSw = true;
		}
		//共通処理
		GameObject _obj = Instantiate(Resources.Load("models/bullets/" + _bulletName),
									 _fireMouse.transform.position,
									 Quaternion.identity)
									 as GameObject;
		nonHitBombSystem _nhbs = _obj.GetComponent<nonHitBombSystem>();
		_nhbs._pow = _val01;
		_nhbs._isMine = _isMine;
		_nhbs._owner = _sender._pv.owner;

		//ネットワークへ送信
		_sender._pv.RPC(
			"syncAssist",
			PhotonTargets.Others,
			_fireMouse.transform.position,
			Vector3.zero,
			"models/bullets/" + _bulletName,
			_val01
		);
	}
	
	//同期処理で呼び出されるもの
	public void syncSGC(){
		// Replays a laser reported by RPC. The charge is spent here too so the counts match, and
		// fireGravCannon resends only when _sender._pv.isMine.
		subUsableNum();
		StartCoroutine(fireGravCannon());
	}
	
	//重力砲処理
	private IEnumerator fireGravCannon () {
		// The timeline is 3 s wind-up, charge effect, 2 s more, then 5 s of active laser hits in
		// Update, then 1 s of cool-down: 11 s in total. The hit list is cleared just before each
		// burst.
		_actSound.Play();
		if(_sender._pv.isMine){
			//自キャラの場合のみネットワーク経由での呼出
			_sender._pv.RPC(
				"syncAssistLaser",
				PhotonTargets.Others,
				_usingKeyNum - 1
			);
		}
		_anim.SetInteger("act",1);
		yield return new WaitForSeconds(3);
		_chargeEffects.SetActive(true);
		yield return new WaitForSeconds(2);
		if(_isMine){
			//自キャラの場合のみカメラ効果処理を起動する
			camFlash._shakeSw = true;
			camFlash._shakePos = new Vector3(0.0f, 0.0f, 0.1f);
			camFlash._shakeMagnitude = 16;
			camFlash._flashSw = true;
			forcefeedbackManage._powOneshot ++;
		}
		_laserMultiHitSaver = new string[6];
		_isRunningLaser = true;
		_laserEffects.SetActive(true);
		yield return new WaitForSeconds(5);
		_isRunningLaser = false;
		_laserEffects.SetActive(false);
		yield return new WaitForSeconds(1);
		_chargeEffects.SetActive(false);
		_anim.SetInteger("act",0);
		yield return null;
	}
	
	//AI
	private IEnumerator aiAssistControl(){
		while(true){
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
			if(commonVariables._currentPlace == 1){
				if(_status != null){
					if(commonVariables._cv_raceStatus == (int)tmpRaceStatus.START || commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING){
						//使用可能状態でアビリティキーの重複なし
						if(_reloadTimer == 0 && _remaining > 0 && !_status._currentlyUsingAst[0] && !_status._currentlyUsingAst[1] && !_status._currentlyUsingAst[2]){
							
							if(_type == 0){
								// The cannon needs a target ahead and over 500 units away, and the
								// machine must be neither turned nor boosting.
								if(_aiFireCnnChk() && !_status._isTurned && !_status._enabledBst){
									_reloadTimer = _reloadTime;
									subUsableNum();
									_status._currentlyUsingAst[_usingKeyNum - 1] = true;
									StartCoroutine(fireCannonProcess());
									StartCoroutine(releaseAstLock());
								}
							}else if(_type == 2){
								//自爆装置
								bool _otherExist = false;
								foreach(GameObject _obj in commonVariables._otherPlayers){
									if(_obj != _status.gameObject){
										if(_obj != null){
											if(Vector3.Distance(_status.gameObject.transform.position, _obj.transform.position) < 450.0f){
												_otherExist = true;
											}
										}
									}
								}
								if(_status._enabledOverride && Random.Range(0.0f, 1.0f) > 0.96f && _otherExist){
									_reloadTimer = _reloadTime;
									subUsableNum();
									_status._currentlyUsingAst[_usingKeyNum - 1] = true;
									selfDestruct();
									StartCoroutine(releaseAstLock());
								}
							}else if(_type == 3){
								//重力砲
								if(_aiLaserCheck() && Random.Range(0.0f, 1.0f) > 0.97f){
									_reloadTimer = _reloadTime;
									subUsableNum();
									_status._currentlyUsingAst[_usingKeyNum - 1] = true;
									StartCoroutine(fireGravCannon());
									StartCoroutine(releaseAstLock());
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Holds the AI lock for a random 3–10 s, which can end before or after the ability's own
	/// effects finish.
	/// </summary>
	private IEnumerator releaseAstLock(){
		//アビリティロック解除
		yield return new WaitForSeconds(Random.Range(3.0f, 10.0f));
		_status._currentlyUsingAst[_usingKeyNum - 1] = false;
	}
	
	//以下AI判別用メソッド
	private bool _aiFireCnnChk () {
		foreach(GameObject _target in commonVariables._otherPlayers){
			if(_target != null){
				Vector3 _relativePos = _target.transform.position - transform.position;
				Vector3 _myDirRight = transform.TransformDirection(Vector3.right);
				Vector3 _myDirForward = transform.TransformDirection(Vector3.forward);
				float _dotR = Vector3.Dot(_myDirRight, _relativePos.normalized);
				float _dotF = Vector3.Dot(_myDirForward, _relativePos.normalized);
				if(Mathf.Abs(_dotR) < 0.6f && _dotF > 0.0f){
					float _dis = Vector3.Distance(_target.transform.position ,transform.position);
					if(_dis > 500){
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Counts opponents within 2 units of this height. Five opponents with three in that band give
	/// 3 &gt;= 2.5, so true. With no opponents, 0 &gt;= 0 is also true.
	/// </summary>
	private bool _aiLaserCheck () {
		int _inSidePers = 0;
		float _maxPers = 0;
		foreach(GameObject _target in commonVariables._otherPlayers){
			if(_target != null){
				Vector3 _targetPos = _target.transform.position;
				if(_targetPos.y + 2.0f > transform.position.y){
					if(_targetPos.y - 2.0f < transform.position.y){
						_inSidePers ++;
					}
				}
				_maxPers ++;
			}
		}
		
		if(_inSidePers >= (_maxPers / 2)){
			return true;
		}
		return false;
	}
}
