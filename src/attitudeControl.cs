using UnityEngine;

public class attitudeControl : MonoBehaviour {
		public bool _isMine;
		public Rigidbody myRigid;
		public machineStatus _machineStatus;
		//deceleration area
		public LayerMask _gndOutMask;
		public bool gndOutHit;

		void FixedUpdate () {
				_machineStatus._currentVelocity = myRigid.velocity.magnitude;
				if (_isMine) {
						commonVariables._currentVelocity = _machineStatus._currentVelocity;
				}

				RaycastHit _hit;
				gndOutHit = Physics.Raycast(transform.position, Vector3.down, out _hit, 50f, _gndOutMask.value);
		}
}
