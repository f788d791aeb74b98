using UnityEngine;

// What an event's outcome does to the hero.
[System.Serializable]
public abstract class EventOptionEffect {
	public abstract void Apply(HeroInstance hero);
}
