/*
 * Each time the object is enabled, keeps the button tween off for one second and then turns it
 * back on. It picks tween group 3 after a research level-up and 2 otherwise.
 */
using UnityEngine;

public class DisableButtonTween : MonoBehaviour {

	public UIButtonTween buttonTween;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable() {
		buttonTween.enabled = false;
		StartCoroutine(enableButton());
	}

	/// <summary>
	/// Toggle whether the button tween resets when played.
	/// </summary>
	public void EnableReset() {
		buttonTween.resetOnPlay = true;
	}
	
	public void DisableReset() {
		buttonTween.resetOnPlay = false;
	}

	System.Collections.IEnumerator enableButton() {
		yield return new WaitForSeconds(1f);
		buttonTween.enabled = true;
		
		if(NewDataEntryBannerAnimation.justLeveledUpResearch) {
			buttonTween.tweenGroup = 3;
		} else {
			buttonTween.tweenGroup = 2;
		}
	}
}
