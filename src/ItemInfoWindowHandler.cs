using UnityEngine;

// The window showing the selected item's details.
public class ItemInfoWindowHandler : MonoBehaviour {
	public bool isOver;
	public UILabel nameLabel;

	// A slot showing a stat change holds no item: the name is then empty.
	private void SetSelectedItem(ItemInstance item){
		nameLabel.text = item != null ? item.itemData.itemName : "";
	}

	private void OnHover(bool over){
		isOver = over;
	}
}
