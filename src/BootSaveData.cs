using UnityEngine;

/// <summary>
/// Progress flags kept in PlayerPrefs under their own names.
/// </summary>
public class BootSaveData {

	public int finishedTutorialMap;
	public int gamePlaySave;

	public void Load () {
		finishedTutorialMap = PlayerPrefs.GetInt("finishedTutorialMap");
		gamePlaySave = PlayerPrefs.GetInt("gamePlaySave");
	}

	public void Save () {
		PlayerPrefs.SetInt("finishedTutorialMap", finishedTutorialMap);
		PlayerPrefs.SetInt("gamePlaySave", gamePlaySave);
	}
}
