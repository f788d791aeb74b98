using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a dungeon event: Question, then Testing once an option is picked, then Success or Failure
/// once the test is acknowledged; acknowledging the results ends the event.
/// </summary>
public class EventHandler : MonoBehaviour {
	public List<GameObject> uiListeners = new List<GameObject>();

	public EventData currentEvent;
	public EventOption option1, option2, selectedOption;
	public HeroInstance hero;
	public int fateModifier, heroTestValue;
	public bool passedTest;

	private EventState state;

	// Every listener hears "OnEventStateChange" on each change.
	public EventState State {
		get { return state; }
		set {
			EventState previous = state;
			state = value;
			foreach(GameObject listener in uiListeners){
				listener.SendMessage("OnEventStateChange", SendMessageOptions.DontRequireReceiver);
			}

			if(value != EventState.GotAcknowledgement) return;

			if(previous == EventState.Testing){
				List<EventOptionEffect> effects = passedTest ? selectedOption.successResultEffects : selectedOption.failureResultEffects;
				foreach(EventOptionEffect effect in effects){
					effect.Apply(hero);
				}
				State = passedTest ? EventState.Success : EventState.Failure;
			}
			else{
				currentEvent = null;
				option1 = option2 = selectedOption = null;
			}
		}
	}

	public void StartEvent(EventData data){
		if(hero == null){
			hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		}
		currentEvent = data;
		option1 = data.option1;
		option2 = data.option2;
		State = EventState.Question;
	}

	// The checked stat counts as the test window shows it, plus a fate roll from 0 to the hero's fate.
	public void SetResponse(EventOption option){
		selectedOption = option;
		fateModifier = Random.Range(0, hero.fate);

		int stat = 0;
		switch(option.statCheckType){
		case EventOptionCheckStat.Strength:
			stat = hero.strength + hero.tempStrength + hero.StrItemBonus;
			break;
		case EventOptionCheckStat.Wits:
			stat = hero.wits + hero.tempWits + hero.WitsItemBonus;
			break;
		case EventOptionCheckStat.Fate:
			stat = hero.fate + hero.tempFate + hero.FateItemBonus;
			break;
		}

		heroTestValue = stat + fateModifier;
		passedTest = heroTestValue >= option.difficulty;
		State = EventState.Testing;
	}
}
