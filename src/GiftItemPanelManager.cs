/*
 * Fills a gift popup from a GiftInfo: description, title, the item name localized through the key
 * giftedItemRefID + "_name", and a named tk2d sprite. OnOKClicked hides the panel.
 */
using UnityEngine;

public class GiftItemPanelManager : MonoBehaviour {
	public UILabel descriptionLabel;
	public UILabel titleLabel;
	public UILabel itemNameLabel;
	public tk2dSprite sprite;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetInfo(GiftInfo _giftInfo, string _spriteName)
    {
        descriptionLabel.text = _giftInfo.description;
        titleLabel.text = _giftInfo.title;
        itemNameLabel.text = Localization.instance.Get(_giftInfo.giftedItemRefID + "_name");
        sprite.SetSprite(_spriteName);
    }

	void OnOKClicked(){
		this.gameObject.SetActive (false);
	}
}
