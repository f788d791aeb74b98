using UnityEngine;

/// <summary>
/// Sits beside NGUI's UIRoot (tagged "UIRoot") and gives access to the shared windows.
/// </summary>
public class UIRootManager : MonoBehaviour {

	public GameObject dailyRewardPanel;
	public QuestionPanelHandler questionPanel;
	public GameObject[] nonEssentialWindows;
	public UILabel messageLabel;

	public void ShowQuestion (GameObject src, string callbackFunction, string question) {
		questionPanel.ShowQuestion(src, callbackFunction, question);
	}

	public void ShowQuestion (GameObject src, string callbackFunction, string question, bool keepTurnLocked) {
		questionPanel.ShowQuestion(src, callbackFunction, question, keepTurnLocked);
	}

	public void CloseNonEssentialUI () {
		foreach(GameObject window in nonEssentialWindows) {
			window.SetActive(false);
		}
	}

	public void ShowMessage (string text, Vector3 worldPos, bool b) {
		messageLabel.text = text;
		messageLabel.gameObject.SetActive(true);
		messageLabel.transform.localPosition = worldPos / GameObject.FindGameObjectWithTag("UIRoot").transform.localScale.x;
	}

	/// <summary>
	/// The target's position in UIRoot units: its world position divided by the UIRoot's scale.
	/// </summary>
	public static Vector3 GetScreenPos (GameObject target) {
		return target.transform.position / GameObject.FindGameObjectWithTag("UIRoot").transform.localScale.x;
	}
}
