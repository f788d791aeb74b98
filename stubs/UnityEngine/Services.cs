// Stand-in for the Unity engine's services: PlayerPrefs (in memory), Resources (registered assets) and Social (local sign-in).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Does nothing; Unity writes the preferences to disk, while here they last only for the
		/// process.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host's part: serves an asset under a path; a GameObject becomes a prefab.
		public static void Register(string path, Object asset) {
			if (asset is GameObject g && !g.asset) Host.MakeAsset(g);
			assets[path] = asset;
		}
		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) && o ? o : null; }
		public static Object[] LoadAll(string path) {
			string folder = path.TrimEnd('/');
			var list = new List<Object>();
			foreach (var kv in assets)
				if (kv.Value && (folder.Length == 0 || kv.Key == folder || kv.Key.StartsWith(folder + "/"))) list.Add(kv.Value);
			return list.ToArray();
		}
		public static void UnloadAsset(Object assetToUnload) { if (!ReferenceEquals(assetToUnload, null)) assetToUnload.destroyed = true; }
		internal static void Reset() { assets.Clear(); }
	}

	public class LocalUser {
		public bool authenticated { get; private set; }
		public string userName { get; private set; } = "";
		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			userName = "Player";
			if (callback != null) callback(true);
		}
		internal void SignOut() { authenticated = false; userName = ""; }
	}

	// The platform's sign-in service can't be had: the local user signs in at once.
	public static class Social {
		public static LocalUser localUser { get; } = new LocalUser();
		public static void ShowLeaderboardUI() { Debug.Log("Social: showing the leaderboard"); }
		/// <summary>
		/// Always reports success: it logs and calls back with true, where Unity sends the score to
		/// the platform's service.
		/// </summary>
		public static void ReportScore(long score, string board, Action<bool> callback) {
			Debug.Log("Social: reported score " + score + " to " + board);
			if (callback != null) callback(true);
		}
	}
}
