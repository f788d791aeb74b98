// Stand-in for Steamworks' SteamUserStats: Steam can't be reached, so stats and achievements are kept in memory.
using System.Collections.Generic;

namespace Steamworks {
	public static class SteamUserStats {
		public static Dictionary<string, int> stats = new Dictionary<string, int>();
		public static Dictionary<string, int> storedStats = new Dictionary<string, int>();
		public static Dictionary<string, bool> achievements = new Dictionary<string, bool>();

		public static bool SetStat (string name, int value) {
			stats[name] = value;
			return true;
		}

		public static bool StoreStats () {
			foreach (KeyValuePair<string, int> stat in stats) storedStats[stat.Key] = stat.Value;
			return true;
		}

		public static bool SetAchievement (string name) {
			achievements[name] = true;
			return true;
		}
	}
}
