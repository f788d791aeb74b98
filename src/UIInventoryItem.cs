using UnityEngine;

/// <summary>
/// One item slot of the UI: the "icon" child shows the item's sprite over the "background" child.
/// </summary>
public class UIInventoryItem : MonoBehaviour {
	public ItemInstance itemStack;
	public UISprite background;
	public tk2dSprite sprite;
	public bool IsOver;

	// The flags show the slot's optional "amount", "equipped" and "new" children when it has them.
	public void UpdateItem(ItemInstance item, bool showAmount = false, bool isEquipped = false, bool isNew = false){
		if(item == null || item.itemData == null){
			SetEmptySlot();
			return;
		}

		itemStack = item;
		if(sprite != null) sprite.SetSprite(item.itemData.spriteName);
		ShowChild("icon", true);
		ShowChild("background", true);

		Transform amount = ShowChild("amount", showAmount);
		if(showAmount && amount != null && amount.GetComponent<UILabel>() != null){
			amount.GetComponent<UILabel>().text = item.amount.ToString();
		}
		ShowChild("equipped", isEquipped);
		ShowChild("new", isNew);
	}

	public void SetEmptySlot(){
		itemStack = null;
		ShowChild("icon", false);
		ShowChild("amount", false);
		ShowChild("equipped", false);
		ShowChild("new", false);
	}

	public void UnselectItem(){
		IsOver = false;
	}

	// NGUI's hover message: the window above the slot is asked to select it.
	private void OnHover(bool isOver){
		IsOver = isOver;
		if(isOver){
			if(background != null) background.color = new Color(background.color.r, background.color.g, background.color.b, 1f);
			gameObject.SendMessageUpwards("SelectItem", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	private Transform ShowChild(string childName, bool show){
		Transform child = transform.FindChild(childName);
		if(child != null) child.gameObject.SetActive(show);
		return child;
	}
}
