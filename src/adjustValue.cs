public static class adjustValue {
		//factors movingPlayer and autoCruise multiply their forces by
		public static float _adj_acceleration = 1f;
		public static float _adj_bstDecay = 0.002f;
		public static float _adj_bstForce = 1f;
		public static float _adj_sideBstForce = 0.02f;
		public static float _adj_cornering = 8f;
		public static float _adf_brake = 60f;
}
