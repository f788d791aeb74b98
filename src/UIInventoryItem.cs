using UnityEngine;

/// <summary>
/// One item slot of the UI: the "icon" child shows the item's sprite over the "background" child.
/// </summary>
public class UIInventoryItem : MonoBehaviour {
	public ItemInstance itemStack;
	public UISprite background;
	public tk2dSprite sprite;
	public bool IsOver;

	public void UpdateItem(ItemInstance item, bool showAmount = false, bool isEquipped = false, bool isNew = false){
		// A follower item may have no data: the slot then stays empty.
		if(item == null || item.itemData == null){
			SetEmptySlot();
			return;
		}

		itemStack = item;
		sprite.SetSprite(item.itemData.spriteName);
		ShowChild("icon", true);
		ShowChild("background", true);
	}

	public void SetEmptySlot(){
		itemStack = null;
		ShowChild("icon", false);
	}

	public void UnselectItem(){
		IsOver = false;
	}

	// NGUI's hover message: the window above the slot is asked to select it.
	private void OnHover(bool isOver){
		IsOver = isOver;
		if(isOver){
			gameObject.SendMessageUpwards("SelectItem", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void ShowChild(string childName, bool show){
		Transform child = transform.FindChild(childName);
		if(child != null) child.gameObject.SetActive(show);
	}
}
