/// <summary>
/// Race phases valued 2 to 4, so int casts give 2-4, not 0-2.
/// </summary>
public enum tmpRaceStatus {
		START = 2,
		PLAYING = 3,
		FINALLY = 4
}
