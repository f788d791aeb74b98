using UnityEngine;

// The window showing the selected item's details.
public class ItemInfoWindowHandler : MonoBehaviour {
	public bool isOver;
	public UILabel nameLabel;

	private void SetSelectedItem(ItemInstance item){
		nameLabel.text = item.itemData.itemName;
	}

	private void OnHover(bool over){
		isOver = over;
	}
}
