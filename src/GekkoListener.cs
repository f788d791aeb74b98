/*
 * Shows the hero's GekkoCredits. When the hero changes, it compares the displayed number with the
 * new amount and, if they differ, arms a tween.
 */
using UnityEngine;

public class GekkoListener : CurrencyListener
{
	protected override void Start ()
	{
		base.Start();
		
		label.text = hero.GekkoCredits.ToString();
		this.lastAmount = hero.GekkoCredits;
	}
	
	public override void OnHeroChanged ()
	{
		// Reads the previous amount back from the label text, so the label must hold a plain
		// integer or int.Parse throws.
		lastAmount = int.Parse(label.text);
		
		if(lastAmount != hero.GekkoCredits){
			actualAmount = hero.GekkoCredits;
			playTween = true;
			label.enabled = true;
		}
	}
}
