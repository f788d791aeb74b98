[System.Serializable]
public class ItemData {
	public string refID;
	public string itemName;
	public string spriteName;
	public bool canBeStacked;
	public int baseItemValue;
	public int strBonus;
	public int witsBonus;
	public int fateBonus;

	// The item's name is the localized refID + "_name".
	public void Init () {
		itemName = Localization.instance.Get(refID + "_name");
	}
}
