using UnityEngine;

// A dungeon event: its name keys the texts ("<name>_name", "<name>_start"...), and its two choices.
[System.Serializable]
public class EventData {
	public string name;
	public EventOption option1 = new EventOption();
	public EventOption option2 = new EventOption();
}
