/*
 * Shows a localized speech box that follows targetTransform on screen relative to the hero.
 * ShowText sets the key, enables the panel and starts a vertical scale-in over fadeTime. Update
 * then keeps repositioning it while the panel is enabled and calls HideText after textTime (3 s).
 * A click also calls HideText.
 */
using UnityEngine;

public class DialogueHandler : MonoBehaviour {

	public Transform targetTransform;
	private Transform heroTransform;
	private Transform thisTransform;
	
	private UIRoot uiRoot;
	
	private UIPanel panel;
	private UILabel label;
	private UILocalize localize;
	
	private UISprite moreTextSprite;

	private bool isTweening;
	private float currentFadeTime;
	float currentTextTime;
	bool fadeIn = true;
	private float fadeTime = 0.1f;
	float textTime = 3f;

	void Start() {
		label = GetComponentInChildren<UILabel>();
		localize = label.GetComponent<UILocalize>();
		panel = GetComponent<UIPanel>();
	}
	
	void Awake() {
		thisTransform = transform;
	}
	
	public void UpdateTextboxScreenPos() {
		if(heroTransform == null) {
			heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
		}
		
		if(uiRoot == null) {
			uiRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
		}

		// Converts world offsets into UI units, e.g. manualHeight 720 on a 1080-pixel screen gives
		// about 0.667, so a 30-unit offset becomes 20.
		float resolutionAdjustment = (float)uiRoot.manualHeight/(float)Screen.height;
		
		// The box sits 200 UI units above the target's offset from the hero, keeping its own z.
		Vector3 newPos = new Vector3((targetTransform.position.x - heroTransform.position.x) * resolutionAdjustment, (targetTransform.position.y - heroTransform.position.y) * resolutionAdjustment + 200f, thisTransform.localPosition.z);
		if(newPos != thisTransform.localPosition) {
			thisTransform.localPosition = newPos;
		}
	}
	
	public void ShowText(string key) {
		gameObject.SetActive(true);
		// ShowText can run before Start, so each component is fetched here if still missing.
		if(label == null) {
			label = GetComponentInChildren<UILabel>();
		}
		
		if(localize == null) {
			localize = label.GetComponent<UILocalize>();
		}
		
		if(panel == null) {
			panel = GetComponent<UIPanel>();			
		}
		
		AudioManager.TriggerEvent("Play_ZekCasual", AudioManager.instance.gameObject);
		
		UpdateTextboxScreenPos();
		
		localize.key = key;
		localize.Localize();
		
		currentFadeTime = 0;
		currentTextTime = 0;

		panel.enabled = true;
		
		fadeIn = true;
		isTweening = true;
	}
	
	public void HideText() {
		fadeIn = false;
		isTweening = true;
		currentFadeTime = fadeTime;
		gameObject.SetActive(false);

	}

	void Update() {
		
		if(isTweening) {
			
			if(fadeIn) {
				currentFadeTime += Time.deltaTime;
			} else {
				currentFadeTime -= Time.deltaTime;
			}
			
			// Y scale follows elapsed fade time, e.g. 0.05 s of a 0.1 s fade gives 0.5.
			thisTransform.localScale = new Vector3(1, currentFadeTime/fadeTime, 1);
			
			if(fadeIn && currentFadeTime/fadeTime >= 1) {
				isTweening = false;
				thisTransform.localScale = Vector3.one;
			} else if(!fadeIn && currentFadeTime/fadeTime <= 0) {
				isTweening = false;
				// The fade-out ends at 0.01 rather than zero, and the panel is disabled.
				thisTransform.localScale = new Vector3(1, 0.01f, 1);
				panel.enabled = false;
			}
			
		} else if(panel.enabled) {
			
			UpdateTextboxScreenPos();
			
			currentTextTime += Time.deltaTime;
			
			// Counts only while the panel is shown and no fade is running.
			if(currentTextTime > textTime) {
				currentTextTime = 0;
				HideText();
			}
		}
	}
	
	void OnTextboxClick() {
		HideText();
	}
}
