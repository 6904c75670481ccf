using UnityEngine;

public class particleRateControler : MonoBehaviour {
		//damage smoke, fading out
		public float _damage;

		void Update () {
				_damage -= _damage * 2f * Time.deltaTime;
		}
}
