using UnityEngine;
using System.Collections.Generic;

// The item slots of an inventory window.
public class UIItemHandler : MonoBehaviour {
	public List<UIInventoryItem> itemList = new List<UIInventoryItem>();
}
