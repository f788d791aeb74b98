/// <summary>
/// An amount of one item, described by its item data.
/// </summary>
[System.Serializable]
public class ItemInstance {
	public ItemData itemData;
	public int amount;
}
