// Stand-in for the Steam achievements wrapper: the achievements ACHIEVEMENT_01..ACHIEVEMENT_20 exist,
// unlocked ones are kept in memory.
using System.Collections.Generic;

public static class SteamAchievements
{
	static readonly HashSet<string> _unlocked = new HashSet<string>();

	static bool exists (string name) {
		int n;
		return name.StartsWith("ACHIEVEMENT_") && int.TryParse(name.Substring(12), out n) && n >= 1 && n <= 20;
	}
	public static void UnlockAchievement (string name) {
		if (exists(name)) _unlocked.Add(name);
	}
	public static bool GetAchievement (string name, out bool achieved) {
		achieved = _unlocked.Contains(name);
		return exists(name);
	}
	public static void ClearAchievement (string name) { _unlocked.Remove(name); }
}
