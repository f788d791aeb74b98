using UnityEngine;

/// <summary>
/// A label showing one of the hero's currencies; on a change it counts up or down to the new amount.
/// </summary>
public abstract class CurrencyListener : MonoBehaviour {

	protected HeroInstance hero;
	protected UILabel label;
	protected int lastAmount;
	protected int actualAmount;
	protected bool playTween;

	protected virtual void Start () {
		hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		label = GetComponent<UILabel>();
		hero.listeners.Add(gameObject);
	}

	public abstract void OnHeroChanged ();

	void Update () {
		if(!playTween) return;

		// Steps of a tenth of the distance left, at least 1, so the count ends in a few frames.
		if(lastAmount != actualAmount) {
			int difference = actualAmount - lastAmount;
			int step = System.Math.Max(1, System.Math.Abs(difference) / 10);
			lastAmount += difference > 0 ? step : -step;
		}
		label.text = lastAmount.ToString();
		if(lastAmount == actualAmount) playTween = false;
	}
}
