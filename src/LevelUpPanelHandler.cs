using UnityEngine;

/// <summary>
/// Stays active (so GameObject.Find sees it) and opens its level up window on demand.
/// </summary>
public class LevelUpPanelHandler : MonoBehaviour {

	public GameObject window;

	public void ShowLevelUpWindow () {
		window.SetActive(true);
	}
}
