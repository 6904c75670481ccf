/*
 * Receives Photon RPCs by method name on a machine and passes each one on. Shifts go to the status
 * manager and shots to the left or right weapon. Damage and shock go to the status manager, assist
 * bombs and lasers to the assist modules, and hit and damage notices to shared UI flags.
 */
using UnityEngine;

public class photonSender : MonoBehaviour {
		public PhotonView _pv;
		public assistSystem[] _assist = new assistSystem[3];
		public statusManagement _sManage;
		public weaponSystem _wepL;
		public weaponSystem _wepR;

		[PunRPC]
		void syncReverseShift (bool isMain) {
				_sManage.syncShift(isMain);
		}

		[PunRPC]
		void fireWepL (bool isCPU, Vector3 vel, string targetID, string eCode) {
				_wepL.fireBulletSync(isCPU, vel, targetID, eCode);
		}

		[PunRPC]
		void fireWepR (bool isCPU, Vector3 vel, string targetID, string eCode) {
				_wepR.fireBulletSync(isCPU, vel, targetID, eCode);
		}

		[PunRPC]
		void sendDam () {
				commonVariables._uiDam = true;
		}

		[PunRPC]
		void sendHit () {
				commonVariables._uiHit = true;
		}

		[PunRPC]
		void sendDamage (int d, Vector3 v, float w) {
				// Only stores damage, shock direction and weight; applying them is left to
				// statusManagement.
				_sManage._damageValue = d;
				_sManage._shockVec = v;
				_sManage._shockWeight = w;
		}

		[PunRPC]
		void syncAssist (Vector3 pos, Vector3 vec, string bulletName, float pow) {
				// Loads the prefab named by the sender from Resources. The copy is marked not
				// local, and its owner is this view's owner.
				GameObject _obj = Instantiate(Resources.Load(bulletName), pos, Quaternion.identity) as GameObject;
				nonHitBombSystem _nhbs = _obj.GetComponent<nonHitBombSystem>();
				_nhbs._pow = pow;
				_nhbs._isMine = false;
				_nhbs._owner = _pv.owner;
				_obj.GetComponent<Rigidbody>().AddForce(vec, ForceMode.Impulse);
		}

		[PunRPC]
		void syncAssistLaser (int num) {
				// num indexes the three assist slots, so it must be 0 to 2.
				_assist[num].syncSGC();
		}
}
