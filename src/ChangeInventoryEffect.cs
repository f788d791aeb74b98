/*
 * An event outcome that adds each listed item to the hero's inventory, stacking stackable items.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ChangeInventoryEffect : EventOptionEffect {
	public List<ItemInstance> itemsToAdd = new List<ItemInstance>();

	public override void Apply(HeroInstance hero){
		foreach(ItemInstance item in itemsToAdd){
			hero.AddToInventory(item, true);
		}
	}
}
