using System.Collections;
using UnityEngine;

public class buildMachine : MonoBehaviour {
		public string _partsCode;
		public bool _rebuildSw;
		public bool _isComplete;
		//builds running
		private int _building;

		void Start () {
				_rebuildSw = true;
		}

		void Update () {
				if (_rebuildSw) {
						_rebuildSw = false;
						StartCoroutine(rebuild());
				}
		}

		//the parts are put together from the code, four characters a part and a frame each
		//(their meshes are the renderer's work)
		IEnumerator rebuild () {
				_isComplete = false;
				_building++;
				commonVariables._fleezeControl++;
				commonVariables._buildRefreshing++;
				for (int i = 0; i < _partsCode.Length; i += 4) {
						yield return null;
				}
				endBuild();
				_isComplete = _building == 0;
				rebuilt();
		}

		void endBuild () {
				if (_building > 0) {
						_building--;
						//a scene change may have set the counts back already
						if (commonVariables._buildRefreshing > 0) {
								commonVariables._buildRefreshing--;
						}
						if (commonVariables._fleezeControl > 0) {
								commonVariables._fleezeControl--;
						}
				}
		}

		//a build that stops half way ends here
		void OnDisable () {
				while (_building > 0) {
						endBuild();
				}
		}

		//the assist modules are parts of the machine: they are built anew with it and register in their Start
		protected virtual void rebuilt () {
				foreach (assistSystem _ast in GetComponentsInChildren<assistSystem>(true)) {
						GameObject _new = (GameObject)Instantiate(_ast.gameObject, _ast.transform.parent);
						_new.name = _ast.name;
						Destroy(_ast.gameObject);
				}
		}
}
