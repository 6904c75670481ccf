public static class config {
		//0=JP 1=EN 2=CT 3=CS 4=KR
		public static int _language = 1;
		public static int _voiceType = 0;
		public static bool _usingDebug = false;
		//0-10
		public static float _sSEvol = 10f;
		//2=on
		public static int _gMotionBlur = 2;
		//2=high
		public static int _gBaseQuality = 2;
		//the trial check stays in force until a purchase says otherwise
		public static bool _trialMode = true;
		public static bool _isGameSaving = true;
		public static bool _alwaysSpVoice = false;
		public static bool _keepSecret = false;
		public static string _gameVersion = "ver 1.0.0";
		public static float _maxLockrange = 350f;
}
