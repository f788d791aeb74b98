using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data kept between runs (tagged "MetaGameData"), such as the items stored outside the hero's inventory.
/// </summary>
public class MetaGameData : MonoBehaviour {

	public List<ItemInstance> metaInventory = new List<ItemInstance>();

	/// <summary>
	/// Stores the meta inventory in PlayerPrefs "metaInventory" as "refID:amount" joined with ";".
	/// </summary>
	public void SaveMetaInventory () {
		List<string> entries = new List<string>();
		foreach(ItemInstance item in metaInventory) {
			entries.Add(item.itemData.refID + ":" + item.amount);
		}
		PlayerPrefs.SetString("metaInventory", string.Join(";", entries.ToArray()));
	}
}
