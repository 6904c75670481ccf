using UnityEngine;

public static class camFlash {
		//screen effects the camera plays
		public static bool _flashSw;
		public static bool _shakeSw;
		public static bool _noiseSw;
		public static Vector3 _shakePos;
		public static float _shakeMagnitude;
}
