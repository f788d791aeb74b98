using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weighted entries: each element's weight is its share of the table.
/// </summary>
[System.Serializable]
public class LootTable {

	public List<InventionTableElement> elements = new List<InventionTableElement>();

	/// <summary>
	/// A new item picked by weight, or null when the table is empty.
	/// </summary>
	public ItemInstance Roll () {
		int total = 0;
		foreach(InventionTableElement element in elements) {
			total += element.weight;
		}
		if(total <= 0) return null;

		int pick = Random.Range(0, total);
		foreach(InventionTableElement element in elements) {
			pick -= element.weight;
			if(pick < 0) {
				ItemInstance item = new ItemInstance();
				item.itemData = element.item.itemData;
				item.amount = System.Math.Max(1, element.item.amount);
				return item;
			}
		}
		return null;
	}
}
