/*
 * Holds a public int and a GameObject reference; it has no behaviour.
 */
using UnityEngine;

public class partsData : MonoBehaviour {
		public int _selfHierarchy;
		public GameObject _miscObj;
}
