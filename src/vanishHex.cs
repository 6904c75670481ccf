/// <summary>
/// One static flag shared by every scene; false until something sets it.
/// </summary>
public static class vanishHex {
		public static bool _forceHexEffect;
}
