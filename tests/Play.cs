/*
 * Each helper runs Host frames synchronously, and tests read log output through Debug.messages.
 */
using UnityEngine;

// Plays the engine's part for the tests: a fresh hub scene, frames, seconds and new objects.
public static class Play {
	public static HubScene Scene() {
		Host.NewScene();
		// Prefs are wiped before Build, so values saved by earlier tests can't leak into the new
		// scene.
		PlayerPrefs.DeleteAll();
		HubScene scene = HubScene.Build();
		Host.RunFrame();
		return scene;
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Host.RunFrame();
	}

	public static void Seconds(float seconds) {
		// Each frame is 1/60 s. The 0.0001 slack makes Seconds(1f) run 60 frames rather than 61
		// when float rounding leaves t just under 1.
		for (float t = 0; t < seconds - 0.0001f; t += 1f / 60f) Host.RunFrame();
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component {
		return Child(name, parent).AddComponent<T>();
	}

	public static GameObject Child(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static bool Logged(string text) {
		return Debug.messages.Exists(m => m.Contains(text));
	}
}
