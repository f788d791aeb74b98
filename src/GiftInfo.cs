/// <summary>
/// A gift's title and description, naming the gifted item by refID.
/// </summary>
[System.Serializable]
public class GiftInfo {
	public string description;
	public string title;
	public string giftedItemRefID;
}
