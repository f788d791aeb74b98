using UnityEngine;

/// <summary>
/// Present only while the tutorial runs. Its messages lock the turn until they are closed.
/// </summary>
public class TutorialManagerLogic : MonoBehaviour {

	public static TutorialManagerLogic instance;

	public GameObject messageWindow;
	public UILabel messageLabel;

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		if(instance == this) instance = null;
	}

	/// <summary>
	/// Whether the player has beaten the tutorial dummy.
	/// </summary>
	public static bool CheckForHUBFinished () {
		return PlayerPrefs.GetInt("HUBFinished") == 1;
	}

	public static void ShowTutorialMessage (string key) {
		if(instance == null) return;
		instance.messageLabel.text = Localization.instance.Get(key);
		instance.messageWindow.SetActive(true);
		SceneTurnHandler().lockTurn = true;
	}

	// Sent by the message window's close button.
	void OnCloseClick () {
		messageWindow.SetActive(false);
		SceneTurnHandler().lockTurn = false;
	}

	static TurnHandler SceneTurnHandler () {
		return GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler;
	}
}
