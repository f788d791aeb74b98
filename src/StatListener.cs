using UnityEngine;

/// <summary>
/// A label showing one of the hero's stats with its bonuses.
/// </summary>
public class StatListener : MonoBehaviour {

	protected HeroInstance hero;
	protected UILabel label;
	protected bool init;

	protected virtual void Start () {
		hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		label = GetComponent<UILabel>();
		hero.listeners.Add(gameObject);
		init = true;
	}

	protected virtual void OnEnable () {
	}

	/// <summary>
	/// The base value followed by each nonzero bonus, temporary first: StatInfo(5, 2, -1) is "5 +2 -1".
	/// </summary>
	protected string StatInfo (int baseValue, int tempValue, int itemValue) {
		return baseValue + Bonus(tempValue) + Bonus(itemValue);
	}

	static string Bonus (int value) {
		if(value == 0) return string.Empty;
		return (value > 0 ? " +" : " -") + System.Math.Abs(value);
	}

	public virtual void OnHeroChanged () {
	}

	public virtual void OnHeroInventoryChanged () {
	}
}
