/*
 * Drives a physics bomb that is pulled back across y=0, homes on the nearest other player, and
 * explodes either on touching a layer 10 collider or on crossing y=0. Update watches for either
 * trigger and starts the explosion only once, using _state as a one-shot latch. FixedUpdate
 * applies the pull and homing forces according to _gravityTimer, which advances only while
 * _gravity is set. The explosion coroutine pushes and damages players inside _radius, scaled by
 * distance, then fades the light.
 */
using UnityEngine;
using System.Collections;

public class nonHitBombSystem : MonoBehaviour {

	public float _pow;
	public float _radius;
	Vector3 _startPos;
	public Vector3 _addVec;

	public bool _gravity;

	/// <summary>
	/// Sign of the side of y=0 the bomb starts on; it flips both the pull direction and the
	/// crossing test, so a bomb starting below zero is pulled upward.
	/// </summary>
	int _upOrDown = 1;

	public bool _isMine;

	public PhotonPlayer _owner;

	public Rigidbody _myRigid;

	public GameObject _preBomb;
	public GameObject _mainBomb;

	public Light _fireLight;

	public bool _explode;

	int _state;

	float _gravityTimer;
	public AudioSource _actSound;

	bool _lockOnce;
	GameObject _target;

	void Start(){
		_startPos = transform.position;
		_fireLight.intensity = 50f;
		if (transform.position.y < 0) {
			_upOrDown = -1;
		}
	}

	// Update is called once per frame
	void Update () {
		// The product turns negative once the bomb crosses y=0 from its start side, e.g. start y=3
		// and now y=-0.1 gives -0.1.
		if (_explode || transform.position.y * _upOrDown < 0f) {
			if (_state == 0) {
				_state = 1;
				_myRigid.isKinematic = true;
				Destroy (this.gameObject,6f);
				_actSound.Play ();
				StartCoroutine (explosionProcess ());
				return;
			}
		}

		if (_gravity) {
			_gravityTimer += Time.deltaTime;
		}
	}

	void FixedUpdate(){
		// After 2 s the bomb picks the nearest player once (guarded by _lockOnce) and homes on it;
		// between 1 and 2 s it only gets a stronger pull toward y=0.
		if (_gravityTimer > 2f && _state == 0) {
			if (!_lockOnce) {
				_lockOnce = true;
				float _dist = 9999f;
				foreach (GameObject tg in commonVariables._otherPlayers) {
					if (tg != null) {
						float _d = Vector3.Distance (gameObject.transform.position, tg.transform.position);
						if (_dist > _d) {
							_target = tg;
							_dist = _d;							
						}
					}
				}
			}
			if (_target != null) {
				// This vector points from the target to the bomb, so the negative multiplier below
				// pushes the bomb toward the target.
				Vector3 _toTarget = (gameObject.transform.position - _target.gameObject.transform.position).normalized;
				_myRigid.AddForce (_toTarget * -40f);
			}

			_myRigid.AddForce (Vector3.up * -10f * _upOrDown);
		} else 	if (_gravityTimer > 1f && _state == 0) {
			_myRigid.AddForce (Vector3.up * -20f * _upOrDown);
		}
	}
		

	void OnTriggerEnter(Collider col){
		if (col.gameObject.layer == 10) {
			_explode = true;
		}
	}



	IEnumerator explosionProcess(){
		
		if (_mainBomb != null) {
			_mainBomb.SetActive (true);
		}
		if (_preBomb != null) {
			_preBomb.SetActive (false);
		}


		GameObject[] _machines = commonVariables._otherPlayers;
		for (int i = 0; i < _machines.Length; i++) {
			if (_machines [i] != null) {
				float _dist = Vector3.Distance (_machines [i].transform.position, transform.position);

				if (_dist <= _radius) {
					Rigidbody _rigid = _machines [i].GetComponent<Rigidbody> ();
					_rigid.AddExplosionForce (_pow * 5f, transform.position, _radius, 0, ForceMode.Impulse);


					// Damage falls off linearly with distance: at half the radius _dpr is 0.5, so
					// a _pow of 100 deals 50.
					float _dpr = 1f - _dist / _radius;


					statusManagement _smng = _machines [i].GetComponent<statusManagement> ();
					_smng.nonHitDam (Mathf.RoundToInt (_pow * _dpr), _isMine, _owner);
					// Waits one frame after each hit, then damps spin, keeping only 20% of the yaw
					// rate.
					yield return null;

					_rigid.angularVelocity = new Vector3 (0, _rigid.angularVelocity.y * 0.2f, 0);
				}
			}
		}


		yield return new WaitForSeconds (0.1f);
		_fireLight.intensity = 4f;
		// The light drops by 0.2 every 0.1 s starting from 4, so it reaches zero after about 20
		// steps.
		while (true) {
			yield return new WaitForSeconds (0.1f);
			_fireLight.intensity -= 0.2f;
			if (_fireLight.intensity <= 0) {
				break;
			}
		}
	}

}
