using UnityEngine;

// The game's sound engine is a device that can't be had here: every call only logs its event.
public class AudioManager : MonoBehaviour {

	static AudioManager current;

	/// <summary>
	/// The scene's AudioManager, created on first use when the scene has none.
	/// </summary>
	public static AudioManager instance {
		get {
			if(current == null) {
				current = new GameObject("AudioManager").AddComponent<AudioManager>();
			}
			return current;
		}
	}

	void Awake () {
		current = this;
	}

	public static void TriggerEvent (string name, GameObject source = null) {
		Debug.Log("AudioManager: " + name);
	}

	public static void StopAmbientSound () {
		Debug.Log("AudioManager: StopAmbientSound");
	}

	public static void StopExploreMusic () {
		Debug.Log("AudioManager: StopExploreMusic");
	}
}
