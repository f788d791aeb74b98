using UnityEngine;

/// <summary>
/// The daily reward window: shows the crystals (and the item, if any) until the player collects them.
/// </summary>
public class DailyRewardPanelHandler : MonoBehaviour {

	public UILabel crystalLabel;
	public UIInventoryItem itemSlot;

	GameObject target;
	string callback;

	public void Initialize (int crystals, ItemInstance item, GameObject target, string callback) {
		gameObject.SetActive(true);
		crystalLabel.text = crystals.ToString();
		itemSlot.UpdateItem(item);
		this.target = target;
		this.callback = callback;
	}

	// Sent by the collect button.
	void OnCollectClick () {
		target.SendMessage(callback);
		gameObject.SetActive(false);
	}
}
