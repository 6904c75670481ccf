/*
 * Runs a projectile after its spawner fills the public fields and calls initBullet, which sets the
 * lifetime and enables flight. Each physics step re-aims the projectile by its guidance mode, then
 * resets its velocity to a constant speed along its facing. Type 0 projectiles die on layer 10
 * contact. OnDestroy spawns a bombSystem blast sized from mass and scale.
 */
using UnityEngine;

public class bulletSystem : MonoBehaviour {
	//初期化に使用するもののみ
	public Rigidbody _myRigid;
	public Object _bombEffectObj;
	public TrailRenderer _trail;
	
	//誘導する際に使用する情報
	[HideInInspector] public int _wepType;		//弾体の種類
	[HideInInspector] public bool _myBullet;	//1Pかチーム弾か(1Pの場合はタグ名が異なる)
	[HideInInspector] public int _wepPow;		//ダメージ
	[HideInInspector] public float _deathTime;	//最大活動時間
	[HideInInspector] public GameObject _targetObj;	//ターゲットオブジェクト
	[HideInInspector] public bool _wepLockonable;	//ロックオンか
	[HideInInspector] public bool _wepHomingable;	//ホーミングか
	[HideInInspector] public float _startSpd;	//初速度
	[HideInInspector] public Vector3 _startVec;	//初速度ベクトル
	[HideInInspector] public float _mass;		//爆発の強さ
	[HideInInspector] public bool _errBst;		//エラー化ブースト妨害の有無
	[HideInInspector] public bool _errDam;		//エラー化ダメージ阻害の有無
	[HideInInspector] public bool _errOr;		//エラー化オーバード妨害の有無
	
	private bool _initFinished;					//すべての情報が入力されたらスタート可能
	private float _adjustTimer;					//初期化後のタイマー
	private float _homingTime;					//ホーミングを開始してからの経過時間
	private Vector3 _targetPos;					//ホーミングターゲット座標
	private bool _sendDam;						//ダメージを与えたか
	private GameObject _hitObj;					//ダメージを与えた対象
	private bool _collisionEnableOnce;			//極端に近い距離での衝突判定の発生を抑制する
	public GameObject _myCollision;				//親要素に設定されたコリジョンオブジェクト
	public bool _noVanishGnd;					//地面に衝突すると消える処理を停止する
	public bool _worldFitRotation;				//スポーン時に向きをリセットする
	private float _massTmp;
	public Vector3 _currentVel;					//リアルタイムでの速度
	private bool _finishedHoming;				//ホーミングの追尾が終了したことを示す値

	public LayerMask _mask;						//感知レイヤー
	private float _startHeight;
	private float diff;
	private Vector3 _startPos;
	public Vector3 _trpLockPos;
	public Transform _parentTransform;
	public string _networkTargetID;
	public bool _unLocalBullet;
	
	//誰のプレイヤーが発射したか、取得
	public PhotonPlayer _owner;

	Vector3[] _velocityRecords = new Vector3[5];
	
	/// <summary>
	/// A target found by network name must have a child named "lockTarget", because aiming switches
	/// to that child.
	/// </summary>
	void Start () {
		//初期地面距離計算
		RaycastHit _hit;
		Vector3 _fwd = transform.TransformDirection(Vector3.down);
		if (Physics.Raycast(transform.position, _fwd, out _hit, 100.0f, _mask.value)) { 
			float distance = _hit.distance;
			_startHeight = distance;
		}
		if(_unLocalBullet && _networkTargetID != string.Empty){
			//ターゲットのオブジェクトを捕捉
			_targetObj = GameObject.Find(_networkTargetID);
		}
		if(_targetObj != null){
			_targetObj = _targetObj.transform.FindChild("lockTarget").gameObject;
		}
		_startPos = transform.position;
	}
	
	void Update () {
		if(_initFinished){
			_adjustTimer += Time.deltaTime;
			
			// The collision child switches on after 0.05 s, or 0.4 s for type 1, so the projectile
			// cannot hit at its spawn point.
			float _collisionDelay = 0.05f;
			if(_wepType == 1){
				_collisionDelay = 0.4f;
			}
			
			if(_adjustTimer > _collisionDelay && !_collisionEnableOnce){
				//弾体の生成直後にヒットチェックをかけてしまう不具合対処
				_collisionEnableOnce = true;
				if(_myCollision != null){
					_myCollision.SetActive(true);
				}
			}else if(_adjustTimer > 0.8f && _wepType != 2){
				//砲弾以外は即掃除
				name = "BLT_anonymous";
			}
		}

		if(_parentTransform != null){
			transform.position = _parentTransform.position;
			transform.rotation = _parentTransform.rotation;
		}
		
		//トレインレインの着弾位置調整
		if(_wepType == 1){
			if(_adjustTimer > 0.3f){
				//初期化終了
				float _posY = Mathf.Lerp(transform.position.y, _trpLockPos.y, 1.5f * Time.deltaTime);
				transform.position = new Vector3(transform.position.x, _posY, transform.position.z);
			}
		}
	}
		
	void FixedUpdate () {
		//物理では飛ばす処理
		if(_initFinished){
			if(!_finishedHoming && _targetObj != null){
				if(_wepLockonable){
					//ロックオンの場合
					transform.rotation = Quaternion.LookRotation(_targetObj.transform.position - transform.position);
					//距離チェックによる挙動変化
					float _dis = Vector3.Distance(transform.position, _targetObj.transform.position);
					// Within 25 units, steering stops and the projectile keeps its last heading,
					// so it can pass a target that dodges.
					if(_dis < 25){
						//目標地点に近づいたら誘導停止する
						_finishedHoming = true;
					}
				}else if(_wepHomingable){
					//誘導弾体の場合
					transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(_targetObj.transform.position - transform.position), 0.8f * Time.deltaTime);
				}else{
					//トレインレインの場合
					transform.rotation = Quaternion.LookRotation(_targetObj.transform.position - transform.position);
					// Snaps onto the target for the first 0.25 s only, then flies straight.
					if(_adjustTimer > 0.25f){
						//初期化終了
						_finishedHoming = true;
					}
				}
				
				//爆発のみの場合は無視
				if(_wepType != 2){
					// Speed is always |_startVec|, whatever its direction: (0,0,120) gives 120
					// along the current facing. Type 2 keeps its physics velocity.
					_myRigid.velocity = Vector3.zero;
					_myRigid.AddRelativeForce(Vector3.forward * _startVec.magnitude, ForceMode.VelocityChange);
				}
			}else{
				if(_wepType != 2){
					_myRigid.velocity = Vector3.zero;
					_myRigid.AddRelativeForce(Vector3.forward * _startVec.magnitude, ForceMode.VelocityChange);
				}
			}
		}
		
		// With no target, type 0 stores its height change relative to the ground distance taken in
		// Start, or 0 when no ground lies within 100 units.
		if(_wepType == 0){
			if(_targetObj == null){
				//地上障害物回避
				RaycastHit _hit;
				Vector3 _fwd = transform.TransformDirection(Vector3.down);
				if (Physics.Raycast(transform.position, _fwd, out _hit, 100.0f, _mask.value)) { 
					float distance = _hit.distance;
					diff = distance - _startHeight;
				}else{
					diff = 0.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Must be called after the fields are set, because neither flight nor the timers run before
	/// it.
	/// </summary>
	public void initBullet () {
		//初期化用呼び出しメソッド
		Destroy(gameObject, _deathTime);
		//弾道を細かく
		if(_wepHomingable && _trail != null){
			_trail.time *= 4;
		}
		if(_worldFitRotation){
			//魚雷がスポーン時に海面上向いてしまっている対処
			transform.rotation = Quaternion.identity;
		}
		// Mass is copied here for OnDestroy, which sizes the blast from it.
		_massTmp = _mass;
		_initFinished = true;
	}
	
	void OnCollisionEnter (Collision col) {
		//オブジェクトに衝突したら地面以外なら消滅
		if(col.gameObject.layer == 10){
			if(!_noVanishGnd){
				if(_wepType == 0){
					Destroy(gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// The blast force is mass × 0.01 and the radius is scale.x × 10: mass 30 and scale 2 give 0.3
	/// and 20. Only type 2 blasts follow the parent.
	/// </summary>
	void OnDestroy () {
		//自身が消える際に判定があるならそれ用の当たり判定を生成
		if(_bombEffectObj != null){
			GameObject _obj = Instantiate(_bombEffectObj, transform.position, Quaternion.identity) as GameObject;
			bombSystem _bs = _obj.GetComponent<bombSystem>();
			_bs._bombForce = _massTmp * 0.01f;
			_bs._bombRadius = transform.localScale.x * 10;
			if(_wepType == 2){
				//バンカーバスターのみ速度誘導あり
				_bs._parentTransform = _parentTransform;
			}
		}
	}
}
