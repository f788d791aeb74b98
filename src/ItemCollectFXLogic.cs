using UnityEngine;
using System.Collections;

/// <summary>
/// One pooled icon that flies from a start point to destinationObject, optionally after a starburst
/// and name banner. When done it sends OnFXFinished and deactivates itself, and an inactive object
/// is what UIFXHandler treats as free.
/// </summary>
public class ItemCollectFXLogic : MonoBehaviour {
	
	[HideInInspector]
	public Vector3 startPosition;
	[HideInInspector]
	public Vector3 endPosition;
	
	public UIItemHandler itemHandler;
	public int itemIndex;
	
	public GameObject starburstPrefab;
	
	private GameObject starburstInstance;
	private float duration = 0.2f;
	private Vector3 starburstScale = new Vector3(0.75f, 0.75f, 0.75f);
	
	public GameObject destinationObject;
		
	public tk2dSprite sprite;
	
	public GameObject listener;
	private float startTime;
	
	//New item stuff
	public GameObject newItemMessage;
	public UISprite newItemBGLeft;
	public UISprite newItemBGRight;
	public UILabel newItemLabel;
	
	private UIRoot uiRoot;
	private float adjustment;
	
	public bool isPlayingNewItemAnim = false;
	private bool inUse = false;
	
	private Transform thisTransform;
	
	private bool startAtHero = false;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Awake() {
		thisTransform = transform;
	}
	
	/// <summary>
	/// Polls each frame until the running sequence ends, then replays the deferred call with its
	/// own arguments.
	/// </summary>
	IEnumerator waitUntilFree(Vector3 startPos, bool newItemAnim, bool destinationInScreenSpace, bool _startAtHero) {
		while (inUse) {yield return null;}
		gameObject.SetActive(true);
		StartFX(startPos, newItemAnim, destinationInScreenSpace, _startAtHero);
	}
	
	/**
	 * Start the FX with given startPosition and setup via external script
	 */
	public void StartFX(Vector3 startPos, bool newItemAnim = false, bool destinationInScreenSpace = true, bool _startAtHero = false) {
		// A busy instance defers the request instead of dropping it.
		if (inUse) {
			// The wait runs on the item handler, since this object deactivates when its flight ends.
			itemHandler.StartCoroutine(waitUntilFree(startPos, newItemAnim, destinationInScreenSpace, _startAtHero));
			return;
		}
		startAtHero = _startAtHero;
		inUse = true;
		
		startPosition = new Vector3(startPos.x, startPos.y, -20);
		
		if (destinationObject == null) {
			Debug.Log("ItemCollectFX: DestinationObject is null");
		}
		
		uiRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
		// Converts screen pixels to UIRoot units. For example, a manualHeight of 640 on a
		// 1280-pixel-high screen gives 0.5.
		adjustment = (float)uiRoot.manualHeight/(float)Screen.height;
		
		//Set up new item animation or hide the prefab
		if (newItemAnim) {
			//Instantiate starburst
			if (starburstInstance == null) {
				starburstInstance = Instantiate(starburstPrefab) as GameObject;
				starburstInstance.transform.parent = transform;
			//Make sure its visible if it already exists
			} else {
				starburstInstance.SetActive(true);
			}
			//Scale starburst to 0 so we can tween it to 100% later
			starburstInstance.transform.localScale = Vector3.zero;
			starburstInstance.transform.localPosition = new Vector3(0, 0, 0.2f);
		//IF no new item animation, check if there is an instantiated starburst and make sure it's hidden
		} else if (starburstInstance != null && starburstInstance.activeSelf == true) {
			starburstInstance.SetActive(false);
		}
		
		//Set starting position
		thisTransform.localPosition = startPosition;
		//Trigger the beginning of this movement sequence
		startTime = Time.time;
		
		//If new item animation, play it first, else go to item
		if (newItemAnim) {
			StartCoroutine("PlayNewItemAnim", destinationInScreenSpace);
		} else {
			StartCoroutine("FlyToInventory", destinationInScreenSpace);
		}
	}
	
	/**
	 * Play the new item animation (starburst)
	 */
	IEnumerator PlayNewItemAnim(bool useScreenSpace) {
		// Only one new-item sequence runs at a time. The flag is public, so other code can also
		// hold this loop.
		while(isPlayingNewItemAnim) {yield return null;}
		
		isPlayingNewItemAnim = true;
		float t = 0;
		
		SmoothMoves.BoneAnimation boneAnim = starburstInstance.GetComponent<SmoothMoves.BoneAnimation>();
		
		//Set the text box label to the name
		newItemMessage.SetActive(true);
		newItemLabel = newItemMessage.transform.Find("Label").GetComponent<UILabel>();
		newItemLabel.alpha = 0;
		newItemBGLeft.enabled = true;
		newItemBGRight.enabled = true;
		newItemLabel.enabled = true;
		
		// t gains 1/duration per second, so this phase lasts 1.5 × 0.2 = 0.3 s. Lerp clamps t to
		// 0..1, so the icon reaches 1.5× scale after 0.2 s, and the banner terms (t-.5) animate
		// only from t = 0.5 to 1.5.
		while (t < 1.5f) {
			t += Time.deltaTime/duration;
			
			thisTransform.localPosition = new Vector3(-414, 0, -20);
			thisTransform.localScale = Vector3.Lerp(Vector3.one, Vector3.one*1.5f, t);
			
			newItemMessage.transform.localPosition = new Vector3(-414, -155, -20);
			//Fade in text box
			float a = Mathf.Lerp(0, 1, t-.5f);
			newItemBGRight.alpha = a;
			newItemBGLeft.alpha = a;
			newItemMessage.transform.localScale = Vector3.Lerp(Vector3.one*.4f, Vector3.one, t-.5f);
			
			yield return null;
		}
		
		t = 0;
		// The starburst grows and fades in over 0.2 s.
		while (t < 1) {
			yield return null;
			t += Time.deltaTime/duration;
		
			starburstInstance.transform.localScale = Vector3.Lerp(Vector3.zero, starburstScale, t);
			boneAnim.SetMeshColor(Color.Lerp(new Color(1,1,1,0), Color.white, t));
			newItemLabel.alpha = Mathf.Lerp(0, 1, t);
		}
		
		t = 0;
		
		//time to wait during starburst at full scale
		while (t < 1.0f) {
			yield return null;
			t += Time.deltaTime;
		}
		
		t = 0;
		// Over 0.2 s the starburst swells from 0.75 to 1 while it fades out.
		while (t < 1) {
			yield return null;
			t += Time.deltaTime/duration;
			
			starburstInstance.transform.localScale = Vector3.Lerp(starburstScale, Vector3.one, t);
			newItemLabel.alpha = Mathf.Lerp(1, 0, t);
			boneAnim.SetMeshColor(Color.Lerp(new Color(1,1,1,0), Color.white, 1-t));
		}
		
		newItemLabel.alpha = 0;
		
		
		startPosition = new Vector3(0, 0, -20);
		starburstInstance.SetActive(false);
		
		t = 0;
		
		//Start FlyToInventory early to get both animations in parallel
		StartCoroutine("FlyToInventory", useScreenSpace);
		
		while (t < .5f) {
			yield return null;
			t += Time.deltaTime/duration;
			
			float a = Mathf.Lerp(1, 0, t);
			newItemBGRight.alpha = a;
			newItemBGLeft.alpha = a;
			newItemMessage.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one*.4f, t);
		}
		
		newItemBGRight.alpha = 0;
		newItemBGLeft.alpha = 0;
		
		newItemBGLeft.enabled = newItemBGRight.enabled = false;
		newItemLabel.enabled = false;
		
		isPlayingNewItemAnim = false;
	}
	
	/**
	 * Start flying to inventory and decrease your alpha to 0 at the end
	 */
	IEnumerator FlyToInventory(bool useScreenSpace = true) {
		//Yield a frame to let the padge set it's destination
		yield return null;
		
		//Get the hero
		Transform heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
		
		// In screen space, dividing the world position by the UIRoot scale gives UI-local
		// coordinates. Otherwise the destination is taken as an offset from the hero, scaled by
		// adjustment.
		if (useScreenSpace) {
			endPosition = destinationObject.transform.position/GameObject.FindGameObjectWithTag("UIRoot").transform.localScale.x;
			endPosition = new Vector3(endPosition.x, endPosition.y, -200);
		} else {
			endPosition = new Vector3((destinationObject.transform.position.x - heroTransform.position.x) * adjustment, (destinationObject.transform.position.y - heroTransform.position.y) * adjustment, -200);
		}
		
		
		float t = 0;
		float endZ = -200;
		
		// This replaces any startPosition set by StartFX or PlayNewItemAnim. The flight always
		// begins at -260 × adjustment on x, or at the origin when starting at the hero.
		if (startAtHero == false) {
			startPosition = new Vector3(-260 * adjustment, 0, -200);
		} else {
			startPosition = new Vector3(0, 0, -200);
		}
		
		// The flight lasts duration (0.2 s). The final frame lands on endPosition because Lerp
		// clamps t.
		while (t < 1) {
			yield return null;
			
			//Move towards destination
			t += Time.deltaTime/duration;
			thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
		}
		
		//Send signal back to UIFXHandler or listener to say we're are finished
		if (listener != null && itemIndex >= 0 && listener != itemHandler.gameObject) {
			listener.SendMessage("OnFXFinished", itemIndex, SendMessageOptions.DontRequireReceiver);
		}
		
		itemHandler.gameObject.SendMessage("OnFXFinished", itemIndex, SendMessageOptions.DontRequireReceiver);
		
		// Clearing inUse before deactivating frees the pool slot for the next request.
		inUse = false;
		thisTransform.gameObject.SetActive(false);
	}
}
