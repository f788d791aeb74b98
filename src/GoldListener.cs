/*
 * Does the same for the hero's Scrap: Start shows the amount, and OnHeroChanged arms a tween
 * whenever the label differs from it.
 */
using UnityEngine;

public class GoldListener : CurrencyListener
{
	protected override void Start ()
	{
		base.Start();
		
		label.text = hero.Scrap.ToString();
		lastAmount = hero.Scrap;
	}
	
	public override void OnHeroChanged ()
	{
		lastAmount = int.Parse(label.text);
		
		if(lastAmount != hero.Scrap){
			actualAmount = hero.Scrap;
			playTween = true;
			label.enabled = true;
		}
	}
}
