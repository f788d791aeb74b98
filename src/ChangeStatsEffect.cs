/*
 * An event outcome that adds its three changes, which may be negative, to strength, wits and fate.
 */
using UnityEngine;

[System.Serializable]
public class ChangeStatsEffect : EventOptionEffect {
	public int strengthChange;
	public int witsChange;
	public int fateChange;

	public override void Apply(HeroInstance hero){
		hero.strength += strengthChange;
		hero.wits += witsChange;
		hero.fate += fateChange;
	}
}
