using UnityEngine;
using System.Collections.Generic;

// One choice of an event: the stat tested against the difficulty, and what each outcome does.
[System.Serializable]
public class EventOption {
	public EventOptionCheckStat statCheckType;
	public int difficulty;
	public List<EventOptionEffect> successResultEffects = new List<EventOptionEffect>();
	public List<EventOptionEffect> failureResultEffects = new List<EventOptionEffect>();
}
