using UnityEngine;

public class autoCruiseTargetsContainer : MonoBehaviour {
		public Transform[] _cruiseTargets = new Transform[0];

		//the cruise points are the children, in order
		void Awake () {
				_cruiseTargets = new Transform[transform.childCount];
				for (int i = 0; i < _cruiseTargets.Length; i++) {
						_cruiseTargets[i] = transform.GetChild(i);
				}
		}
}
