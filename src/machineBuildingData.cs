/*
 * Holds one machine's main and sub part, weapon and color codes, plus its applied color.
 */
using UnityEngine;

public class machineBuildingData : MonoBehaviour {
		public string _colorCode;
		public string _partsCodeMain;
		public string _partsCodeSub;
		public string _wepLCodeMain;
		public string _wepLCodeSub;
		public string _wepRCodeMain;
		public string _wepRCodeSub;
		public string _colorMain;
		public string _colorSub;
}
