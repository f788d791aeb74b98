// Stand-in for Steamworks' SteamManager: the scene's Steam session, initialized once it has woken.
using UnityEngine;

public class SteamManager : MonoBehaviour {
	public static bool Initialized { get; private set; }

	void Awake () {
		Initialized = true;
	}

	void OnDestroy () {
		Initialized = false;
	}
}
