using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's loader (tagged "SceneLoader"): holds the turn and event handlers and saves the
/// data kept between runs.
/// </summary>
public class SceneLoader : MonoBehaviour {

	public static string gekkoEventOn = "no";
	public static System.DateTime gekkoEventEndDate;

	public bool HUBMap;
	public string nextLevelName;
	public MissionInfo missionInfo = new MissionInfo();

	public TurnHandler TurnHandler { get { return GetComponent<TurnHandler>(); } }
	public EventHandler EventHandler { get { return GetComponent<EventHandler>(); } }
	public ScreenshotManager ScreenshotManager { get { return GetComponent<ScreenshotManager>(); } }

	public void SaveGlobalData () {
		HeroInstance hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		PlayerPrefs.SetInt("crystals", hero.Crystal);
	}

	/// <summary>
	/// Stores the companions' data-log statuses as "refID:status" joined with ";".
	/// </summary>
	public void SaveDataLog (string fileName) {
		List<string> entries = new List<string>();
		foreach(DataLogEntry entry in DataLogManager.companionsList) {
			entries.Add(entry.refID + ":" + entry.status);
		}
		PlayerPrefs.SetString(fileName, string.Join(";", entries.ToArray()));
	}
}
