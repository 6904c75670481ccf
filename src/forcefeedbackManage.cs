public static class forcefeedbackManage {
		//vibration power of the pad
		public static float _powOneshot;

		public static void stopVibration () {
				_powOneshot = 0f;
		}
}
