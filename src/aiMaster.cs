using UnityEngine;

public class aiMaster : MonoBehaviour {
		//15 = full weapon power
		public float _cpuLevel = 12f;
}
