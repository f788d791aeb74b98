/*
 * Keeps a label showing the hero's fate stat, formatted by StatInfo from base fate plus the class
 * fateBonus, the temporary fate and the item bonus. The same text is recomputed on Start, on
 * OnEnable once init is set, and whenever the hero or the hero's inventory changes.
 */
using UnityEngine;

public class FateListener : StatListener
{
	protected override void Start ()
	{
		base.Start();
		
		label.text = StatInfo (hero.fate + hero.classData.fateBonus, hero.tempFate, hero.FateItemBonus);
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		// OnEnable runs before Start in Unity, so this refresh waits until init is set.
		if(init)
			label.text = StatInfo (hero.fate + hero.classData.fateBonus, hero.tempFate, hero.FateItemBonus);
	}
	
	public override void OnHeroInventoryChanged()
	{
		base.OnHeroInventoryChanged ();
		label.text = StatInfo (hero.fate + hero.classData.fateBonus, hero.tempFate, hero.FateItemBonus);
	}

	public override void OnHeroChanged()
	{
		base.OnHeroChanged();
		label.text = StatInfo (hero.fate + hero.classData.fateBonus, hero.tempFate, hero.FateItemBonus);
	}
}
