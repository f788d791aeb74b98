// Stand-in for NGUI's UILocalize: gives the label on its object the text of its key in the current language.
using UnityEngine;

public class UILocalize : MonoBehaviour {
	public string key;

	public void Localize () {
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.instance.Get(key);
	}
}
