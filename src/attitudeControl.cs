using UnityEngine;

public class attitudeControl : MonoBehaviour {
		public bool _isMine;
		public Rigidbody myRigid;
		public machineStatus _machineStatus;
		//deceleration area
		public LayerMask _gndOutMask;
		public bool gndOutHit;
		//the height the machine races at (its start position)
		private float _raceHeight;

		void Start () {
				_raceHeight = transform.position.y;
		}

		void FixedUpdate () {
				_machineStatus._currentVelocity = myRigid.velocity.magnitude;
				if (_isMine) {
						commonVariables._currentVelocity = _machineStatus._currentVelocity;
				}

				RaycastHit _hit;
				gndOutHit = Physics.Raycast(transform.position, Vector3.down, out _hit, 50f, _gndOutMask.value);

				//keep level: pitch and roll go back to zero, the heading stays
				Vector3 _dir = transform.forward;
				_dir.y = 0f;
				if (_dir.sqrMagnitude > 0.0001f) {
						transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(_dir), 5f * Time.deltaTime);
				}
				myRigid.angularVelocity = new Vector3(0f, myRigid.angularVelocity.y, 0f);
				//and back to the race height
				Vector3 _vel = myRigid.velocity;
				_vel.y = (_raceHeight - transform.position.y) * 2f;
				myRigid.velocity = _vel;
		}
}
