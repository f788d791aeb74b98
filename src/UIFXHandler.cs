/*
 * Central entry point for UI feedback effects. Each request finds a pooled effect object,
 * configures it, activates it and starts it, usually through a StartFX message. Pools are scanned
 * in order and the first inactive entry is used; if every entry is active the request is dropped.
 * Effects deactivate themselves when done, which returns them to the pool. Single effects such as
 * scrap loss, item use and stat increases are restarted in place when called again.
 */
using UnityEngine;
using System.Collections;

public class UIFXHandler : MonoBehaviour {
	
	public GameObject[] scrapCollectFX;
	
	public GameObject[] crystalCollectFX;
	
	public GameObject[] gekkoCollectFX;
	
	public GameObject scrapLossFX;
	
	public GameObject currencyPanel;
	
	public GameObject strIncreaseFX;
	public GameObject witsIncreaseFX;
	public GameObject healthIncreaseFX;
	
	public ItemCollectFXLogic[] itemCollectFX;
	public ItemUseFXLogic itemUseFX;
	
	public UIItemHandler itemHandler;
	
	public bool isShowingNewItemFX;
	
	private Vector3 strStartPos;
	private Vector3 witsStartPos;
	private Vector3 healthStartPos;

	/**
	 * public method to start CollectScrap coroutine
	 */
	public void CollectScrap() {
		
		// Only the first inactive scrap effect is started; when all of them are busy nothing
		// plays.
		for (int i=0; i<scrapCollectFX.Length; i++) {
			if (scrapCollectFX[i].transform.gameObject.activeSelf == false) {
				scrapCollectFX[i].transform.gameObject.SetActive(true);
				scrapCollectFX[i].SendMessage("StartFX", new Vector3(0,0,-20), SendMessageOptions.RequireReceiver);
				break;
			}
		}
	}
	
	/**
	 * public method to start showing gekko, staggered, up to the given number of times
	 */
	public void CollectGekkoFromGround(int times) {
		// Counts free slots now and schedules up to `times` gekkos 0.2 seconds apart. For example,
		// times 3 with four free slots gives delays of 0, 0.2 and 0.4.
		int offset = 0;
		for (int i=0; i<gekkoCollectFX.Length; i++) {
			if (offset >= times) break;
			
			if (gekkoCollectFX[i].transform.gameObject.activeSelf == false) {
				StartCoroutine(showGekko(offset * 0.2f, new Vector3(0,0,-20), true));
				offset++;
			}
		}
	}
	
	/**
	 * private method to show a single gekko after a delay
	 */
	private IEnumerator showGekko(float delay, Vector3 origin, bool randomize)
	{
		// The slot is chosen after the delay, not when the gekko is scheduled, so slots freed or
		// taken in the meantime change which object plays. If none is free, nothing shows.
		yield return new WaitForSeconds(delay);
		
		// The z passed in is replaced by -120. Randomizing spreads the start up to 90 units in x
		// and y.
		origin.z = -120f;
		for (int i=0; i<gekkoCollectFX.Length; i++) {
			if (gekkoCollectFX[i].transform.gameObject.activeSelf == false) {
				//Show gekko icon
				gekkoCollectFX[i].transform.gameObject.SetActive(true);
				
				//Show gekko at random position if randomize is true, else show at origin
				if (randomize == true) {
					gekkoCollectFX[i].SendMessage("StartFX", new Vector3(origin.x+Random.Range(-90f,90f), origin.y+Random.Range(-90f,90f), origin.z), SendMessageOptions.RequireReceiver);
				} else {
					gekkoCollectFX[i].SendMessage("StartFX", origin);
				}
				
				break;
			}
		}
	}
	
	/**
	 * public method to start CollectCrystal coroutine
	 */
	public void CollectCrystal() {
		Debug.Log ("COLLECT CRYSTAL");
		// Always schedules three crystals, whatever the number of free slots. showCrystal replaces
		// the z of the given origin with -120.
		for (int i=0; i<3; i++) {
			StartCoroutine(showCrystal(0.2f * i, new Vector3(335,-275,-200), true));
		}
	}
	
	/**
	 * public method to start CollectCrystal coroutine
	 */
	public void CollectCrystalFromGround(int times) {
		int offset = 0;
		for (int i=0; i<crystalCollectFX.Length; i++) {
			if (offset >= times) break;
			
			if (crystalCollectFX[i].transform.gameObject.activeSelf == false) {
				StartCoroutine(showCrystal(offset * 0.2f, new Vector3(0,0,-20), true));
				offset++;
			}
		}
	}
	
	/**
	 * private method to start showing Crystals
	 */
	private IEnumerator showCrystal(float delay, Vector3 origin, bool randomize)
	{
		yield return new WaitForSeconds(delay);
		
		origin.z = -120f;
		for (int i=0; i<crystalCollectFX.Length; i++) {
			if (crystalCollectFX[i].transform.gameObject.activeSelf == false) {
				//Show crystal icon
				crystalCollectFX[i].transform.gameObject.SetActive(true);
				
				//Show crystals at random position if randomize is true, else show at origin
				if (randomize == true) {
					crystalCollectFX[i].SendMessage("StartFX", new Vector3(origin.x+Random.Range(-90f,90f), origin.y+Random.Range(-90f,90f), origin.z), SendMessageOptions.RequireReceiver);
				} else {
					crystalCollectFX[i].SendMessage("StartFX", origin);
				}
				
				break;
			}
		}
	}
	
	/**
	 * public method to start the collect item FX
	 */
	public void CollectMetaItemFromScreenPos(GameObject listener, bool useStarburst, string spriteName, GameObject target, GameObject destinationObject, string itemID) {
		// Uses non-screen-space flight with item index 0, so the collect effect measures the end
		// point as an offset from the hero.
		Vector3 startPos = UIRootManager.GetScreenPos(target);
		CollectItem(listener, useStarburst, spriteName, startPos, destinationObject, false, 0, itemID, false);
	}
	
	public void CollectItemFromScreenPos(GameObject listener, int itemIndex, bool useStarburst, GameObject target) {
		Vector3 startPos = UIRootManager.GetScreenPos(target);
		CollectItem(listener, useStarburst, itemHandler.itemList[itemIndex].itemStack.itemData.spriteName, startPos, itemHandler.itemList[itemIndex].gameObject, true, itemIndex, itemHandler.itemList[itemIndex].itemStack.itemData.refID, false);
	}
	
	public void CollectItemFromScreenPos(int itemIndex, bool useStarburst,GameObject target) {
		Vector3 startPos = UIRootManager.GetScreenPos(target);
		// Using itemHandler as the listener means the collect effect sends OnFXFinished only once,
		// since it skips a listener equal to itemHandler's object.
		CollectItem(itemHandler.gameObject, useStarburst, itemHandler.itemList[itemIndex].itemStack.itemData.spriteName, startPos, itemHandler.itemList[itemIndex].gameObject, true, itemIndex, itemHandler.itemList[itemIndex].itemStack.itemData.refID, false);
	}
	
	public void CollectItemFromWorldPos(int itemIndex, bool useStarburst, Vector3 startPos) {
		// The flight starts from the hero: startAtHero is true, and the collect effect measures
		// the destination as an offset from the hero.
		startPos = new Vector3(0,0,-200);
		
		CollectItem(itemHandler.gameObject, useStarburst, itemHandler.itemList[itemIndex].itemStack.itemData.spriteName, startPos, itemHandler.itemList[itemIndex].gameObject, true, itemIndex, itemHandler.itemList[itemIndex].itemStack.itemData.refID, true);
	}
	
	private void CollectItem(GameObject listener, bool useStarburst, string spriteName, Vector3 startPos, GameObject destinationObject, bool destinationInScreenSpace, int itemIndex, string itemID, bool startAtHero) {
		// This is set before the pool scan, so it changes even when no collect effect is free.
		isShowingNewItemFX = useStarburst;
		
		for (int i=0; i<itemCollectFX.Length; i++) {
			if (itemCollectFX[i].transform.gameObject.activeSelf == false) {
				// Fields are assigned before StartFX because it reads itemHandler, listener,
				// destinationObject and itemIndex. Activating first lets it start its coroutines.
				itemCollectFX[i].itemHandler = itemHandler;
				itemCollectFX[i].listener = listener;
				itemCollectFX[i].destinationObject = destinationObject; 
				itemCollectFX[i].itemIndex = itemIndex;
				itemCollectFX[i].sprite.SetSprite(spriteName);
				
				itemCollectFX[i].gameObject.SetActive(true);
				
				//Get name and set label for new item fx
				itemCollectFX[i].newItemLabel.text = Localization.instance.Get(itemID + "_name");
				
				itemCollectFX[i].StartFX(startPos, useStarburst, destinationInScreenSpace, startAtHero);
				break;
			}
		}
	}
	
	/// <summary>
	/// There is only one item-use effect, so a second call restarts it with the new item and
	/// position.
	/// </summary>
	public void UseItem(int itemIndex, Vector3 location, Vector3 scale, GameObject listener) {
		itemUseFX.itemHandler = itemHandler;
		itemUseFX.itemIndex = itemIndex;
		itemUseFX.listener = listener;
		itemUseFX.sprite.enabled = true;
		itemUseFX.sprite.SetSprite(itemHandler.itemList[itemIndex].sprite.spriteId);
		itemUseFX.gameObject.SetActive(true);
		
		itemUseFX.StartFX(location, scale);
	}
	
	/**
	 * public method to start scrap loss FX
	 */
	public void LoseScrap() {
		scrapLossFX.SetActive(true);
		scrapLossFX.SendMessage("StartFX", new Vector3(0,0,-20), SendMessageOptions.RequireReceiver);
	}
	
	public void StrIncrease() {
		strIncreaseFX.SetActive(true);
		strIncreaseFX.SendMessage("StartFX", strStartPos, SendMessageOptions.RequireReceiver);
	}
	
	public void WitsIncrease() {
		witsIncreaseFX.SetActive(true);
		witsIncreaseFX.SendMessage("StartFX", witsStartPos, SendMessageOptions.RequireReceiver);
	}
	
	public void HealthIncrease() {
		healthIncreaseFX.SetActive(true);
		healthIncreaseFX.SendMessage("StartFX", healthStartPos, SendMessageOptions.RequireReceiver);
	}
	
	// Use this for initialization
	void Start () {
		// Cached once so each stat effect restarts from where it was placed, even after a run has
		// moved it. The increase methods rely on Start having run.
		strStartPos = strIncreaseFX.transform.localPosition;
		witsStartPos = witsIncreaseFX.transform.localPosition;
		healthStartPos = healthIncreaseFX.transform.localPosition;
	}
	
}
