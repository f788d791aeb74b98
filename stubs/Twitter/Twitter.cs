// Stand-in for the Twitter plug-in: the sign-in service can't be reached, so authorizing binds at once and sharing is recorded.
using UnityEngine;

public class Twitter {
	static Twitter mInstance;
	public static Twitter instance { get { return mInstance ?? (mInstance = new Twitter()); } }

	public bool IsBinded { get; set; }
	public bool isAuthorizing;
	public string sharedText, sharedImagePath;

	public void Authorize () {
		isAuthorizing = false;
		IsBinded = true;
	}

	public void ShareWithImage (string text, string imagePath) {
		sharedText = text;
		sharedImagePath = imagePath;
		Debug.Log("Twitter share: " + text + " [" + imagePath + "]");
	}
}
