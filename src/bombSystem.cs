/*
 * Runs a blast object spawned when a projectile is destroyed. It explodes the mesh three frames
 * after start, and it can follow a parent transform. With _useAddForce it scans the machines one
 * per frame and, on the next physics step, scales once the velocity of those within _bombRadius.
 */
using UnityEngine;
using System.Collections;

public class bombSystem : MonoBehaviour {
	public MeshExploder _meshExp;
	
	[Tooltip("爆風に巻き込まれた他プレイヤーの軌道を変化させるか"),SerializeField]
	public bool _useAddForce;
	
	[Tooltip("爆風によるプレイヤーの軌道変更割合"),SerializeField]
	public float _bombForce;
	
	[Tooltip("爆風の影響範囲"),SerializeField]
	public float _bombRadius;
	
	[Tooltip("発射者",order = 0),SerializeField]
	public Transform _parentTransform;
	
	private bool _getComp;
	private GameObject[] _insideRadiusObj;
	
	void Start () {
		if(_meshExp != null){
			StartCoroutine(explodeDelay());
		}
		if(_useAddForce){
			StartCoroutine(getMachines());
		}else{
			// With no force, parent or mesh to handle, only this component is removed; the game
			// object stays.
			if(_parentTransform == null && _meshExp == null){
				Destroy(this);
			}
		}
	}
	
	void Update () {
		if(_parentTransform != null){
			//発射者についていくように補正
			transform.position = _parentTransform.position;
			transform.rotation = _parentTransform.rotation;
		}
	}
	
	/// <summary>
	/// Applies once. _bombForce 0.3 scales linear and angular velocity by 0.7, and a value of 1
	/// stops them.
	/// </summary>
	void FixedUpdate () {
		//物理演算
		if(_getComp){
			for(int i = 0; i < _insideRadiusObj.Length; i ++){
				if(_insideRadiusObj[i] != null){
					Rigidbody _rig = _insideRadiusObj[i].GetComponent<Rigidbody>();
					_rig.velocity *= (1.0f - _bombForce);
					_rig.angularVelocity *= (1.0f - _bombForce);
				}
			}
			_getComp = false;
		}
	}
	
	private IEnumerator getMachines () {
		//自キャラと他キャラのうち範囲内のいずれかを取得
		_insideRadiusObj = new GameObject[commonVariables._otherPlayers.Length + 1];
		GameObject[] _machines = new GameObject[commonVariables._otherPlayers.Length + 1];
		//自キャラ
		_machines[0] = commonVariables._myPlayer;
		//他プレイヤー
		commonVariables._otherPlayers.CopyTo(_machines, 1);
		
		for(int i = 0; i < _machines.Length; i ++){
			yield return null;
			if(_machines[i] != null){
				float _distance = Vector3.Distance(_machines[i].transform.position, transform.position);
				//範囲チェック
				if(_distance <= _bombRadius){
					_insideRadiusObj[i] = _machines[i];
				}
			}
		}
		
		_getComp = true;
	}

	private IEnumerator explodeDelay(){
		yield return null;
		yield return null;
		yield return null;
		_meshExp.Explode();
	}
}
