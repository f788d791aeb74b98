using UnityEngine;
using System.Collections.Generic;

// Script responsible for handling data regarding a dungeon event.
[System.Serializable]
public class EventInformation {
	public string refID;
	public LootTable lootTable;
	public ItemInstance rewardItem;

	public List<ItemInstance> collectablList;

	/// <summary>
	/// The ID, reward item and list start non-null, while lootTable is left null.
	/// </summary>
	public EventInformation() {
		refID = string.Empty;
		rewardItem = new ItemInstance();
		collectablList = new List<ItemInstance>();

	}
}
