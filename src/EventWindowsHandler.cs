/*
 * Drives the event popup through three views: a question with two options, an animated stat test,
 * and a results panel listing rewards. OnEventStateChange picks the view from the event handler's
 * State. Option1 and Option2 pass the choice back through SetResponse, and the test and results
 * buttons set State to GotAcknowledgement. SetupQuestion must run before SetupResults, because it
 * caches the eventData whose name builds every localization key. Start captures the layout that
 * SetupQuestion and TestButtonClicked later restore after the results view and the test animations
 * have moved things.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventWindowsHandler : MonoBehaviour {
	//event data
	public EventHandler eventHandler;
	public EventData eventData;
	
	public GameObject windowsContainer, bg;
	/// <summary>
	/// Captured from bg in Start, and restored by SetupQuestion after SetupResults has moved bg to
	/// resultsPos and resultsScale.
	/// </summary>
	public Vector3 standardPos, standardScale;
	/// <summary>
	/// Not assigned in this class; SetupResults applies them to bg.
	/// </summary>
	public Vector3 resultsPos, resultsScale;
	
	//infoWindow
	public GameObject itemInfoPrefab;
	public ItemInfoWindowHandler itemInfoWindow;
	/// <summary>
	/// Local position of the instantiated info window inside windowsContainer.
	/// </summary>
	public Vector3 itemInfoPos = new Vector3(685,37,0);
	
	//question stuff
	public GameObject questionObject;
	public UILabel questionTitle, questionText, option1Label, option2Label;
	
	//test stuff
	public GameObject testObject;
	public UILabel testTitle;
	public UILabel plusLabel;
	public GameObject skillObject;
	public UISprite skillIcon;
	public UILabel skillLabel;
	public Vector3 skillStartPos;
	public GameObject fateObject;
	public UISprite fateIcon;
	/// <summary>
	/// Needs at least three entries, because SetupTest animates indexes 0 to 2 and only index 0
	/// settles on the fate modifier.
	/// </summary>
	public UILabel[] fateLabels;
	public Vector3 fateStartPos;
	public UILabel totalLabel;
	public UILabel totalDescLabel;
	public GameObject nextButton;	
	
	//results stuff
	public GameObject resultsObject;
	public UILabel resultsTitle;
	public UILabel resultsDescription;
	/// <summary>
	/// One slot per shown reward, filled from index 0 by SetupResults and hidden again by
	/// ResultButtonClicked.
	/// </summary>
	public UIInventoryItem[] rewardObjects;
	private ItemData rewardItem1;
	private ItemData rewardItem2;
	/// <summary>
	/// Item whose info window is open; Update closes the window once the pointer leaves both the
	/// item and the window.
	/// </summary>
	private UIInventoryItem currentItem;
	
	void Start () {	
		if(eventHandler == null){
			// Falls back to the handler held by the SceneLoader component on the object tagged
			// SceneLoader.
			eventHandler = GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().EventHandler;
		}
		
		eventHandler.uiListeners.Add(this.gameObject);
		
		// These captured values are the reset targets used later by SetupQuestion and
		// TestButtonClicked.
		standardPos = bg.transform.localPosition;
		standardScale = bg.transform.localScale;
		
		skillStartPos = skillObject.transform.localPosition;
		fateStartPos = fateObject.transform.localPosition;
		
		itemInfoWindow = ((GameObject)GameObject.Instantiate(itemInfoPrefab)).GetComponent<ItemInfoWindowHandler>();
		itemInfoWindow.transform.parent = windowsContainer.transform;
		itemInfoWindow.transform.localPosition = itemInfoPos;
	}
	
	public void OnEventStateChange(){
		// Any other state, such as GotAcknowledgement, leaves the windows as they are.
		switch(eventHandler.State){
		case EventState.Question:
			SetupQuestion();
			break;
		case EventState.Testing:
			SetupTest();
			break;
		case EventState.Success:
			SetupResults();
			break;
		case EventState.Failure:
			SetupResults();
			break;
		}
	}
	
	public void SetupQuestion(){
		// Cached here because SetupResults reads eventData.name without fetching it again.
		eventData = eventHandler.currentEvent;
		
		windowsContainer.SetActive (true);
		bg.transform.localPosition = standardPos;
		bg.transform.localScale = standardScale;
		
		questionObject.SetActive (true);
		questionTitle.GetComponent<UILocalize>().key = eventData.name + "_name";
		questionTitle.SendMessage("Localize", SendMessageOptions.DontRequireReceiver);
		
		questionText.GetComponent<UILocalize>().key = eventData.name + "_start";
		questionText.SendMessage("Localize", SendMessageOptions.DontRequireReceiver);
		
		// For an event named X the option keys are X_0_verb and X_1_verb. The 0 and 1 match the
		// index that SetupResults puts into the outcome key.
		option1Label.GetComponent<UILocalize>().key = eventData.name  + "_0_verb";
		option1Label.SendMessage("Localize", SendMessageOptions.DontRequireReceiver);
		
		option2Label.GetComponent<UILocalize>().key = eventData.name  + "_1_verb";
		option2Label.SendMessage("Localize", SendMessageOptions.DontRequireReceiver);
	}
	
	//option 1 and 2 from the popup window
	public void Option1(){
		this.questionObject.SetActive (false);
		
		eventHandler.SetResponse (eventHandler.option1);
	}
	public void Option2(){
		this.questionObject.SetActive (false);
		
		eventHandler.SetResponse (eventHandler.option2);
	}
	
	public void SetupTest(){
		testObject.SetActive(true);
		testTitle.transform.localScale = new Vector3(32,32,1);
		
		switch(eventHandler.selectedOption.statCheckType){
		case EventOptionCheckStat.Strength:
			skillIcon.spriteName = "StatusStrengthIcon";
			// The shown skill is base plus temporary plus item bonus; for example 5 + 1 + 2 shows
			// 8.
			skillLabel.text = (eventHandler.hero.strength + eventHandler.hero.tempStrength + eventHandler.hero.StrItemBonus).ToString ();
			testTitle.text = "Strength Test";
			break;
		case EventOptionCheckStat.Wits:
			skillIcon.spriteName = "StatusWitsIcon";
			skillLabel.text = (eventHandler.hero.wits + eventHandler.hero.tempWits + eventHandler.hero.WitsItemBonus).ToString ();
			testTitle.text = "Wits Test";
			break;
		case EventOptionCheckStat.Fate:
			skillIcon.spriteName = "StatusFateIcon";
			skillLabel.text = (eventHandler.hero.fate + eventHandler.hero.tempFate + eventHandler.hero.FateItemBonus).ToString ();
			testTitle.text = "Fate Test";
			break;
		}
		
		fateLabels[0].text = eventHandler.fateModifier.ToString ();
		totalLabel.text = eventHandler.heroTestValue.ToString ();
		
		AudioManager.TriggerEvent( "Play_UIStatCheck" );
		
		// Three rolling labels start 0.16 s apart. Only the first runs four loops and ends on the
		// real modifier; the other two show only random values.
		StartCoroutine(FateRollAnim(fateLabels[0], 0, 4, true));
		StartCoroutine(FateRollAnim(fateLabels[1], 0.16f, 3, false));
		StartCoroutine(FateRollAnim(fateLabels[2], 0.32f, 3, false));
		// Started by name with a 2 s delay. The first label reaches its final value after about
		// 1.75 s (three full 0.5 s passes plus half of one), so the merge starts after the rolls.
		StartCoroutine("ShowTestResults", 2f);
	}
	
	//shows the random number labels animating around the screen
	private IEnumerator FateRollAnim(UILabel label, float startDelay, int loops, bool showFinalValue){
		
		// t carries across loops and is zeroed only after a full pass.
		float t = 0;
		float duration = 0.5f;
		int count = 0;
		
		label.gameObject.SetActive (true);
		
		Vector3 startScale = new Vector3(36,36,1);
		Vector3 endScale = new Vector3(70,70,1);
		
		Vector3 startPos = new Vector3(0,35,0);
		Vector3 midPos = new Vector3(0,0,-2);
		Vector3 endPos = new Vector3(0,-35,0);
		
		yield return new WaitForSeconds ( startDelay );

		skillObject.SetActive(true);
		fateObject.SetActive(true);
		
		while(count < loops){
			yield return null;
			
			// Random values run from 0 up to hero.fate minus one, because the int overload of
			// Random.Range excludes its upper bound.
			if(showFinalValue && count == loops-1) label.text = eventHandler.fateModifier.ToString ();
			else label.text = Random.Range(0, eventHandler.hero.fate).ToString ();
			
			while(t < duration){
				yield return null;
				t += Time.deltaTime;
			
				// The first half of each 0.5 s pass slides the label from y 35 toward the centre,
				// grows it from 36 to 70 and fades it in. At t = 0.125 the factor is 0.5, giving y
				// 17.5, scale 53 and alpha 0.5.
				if( t <= duration/2 ){
					label.transform.localPosition = Vector3.Lerp(startPos, midPos, t*2/duration);
					label.transform.localScale = Vector3.Lerp (startScale, endScale, t*2/duration);
					label.alpha = Mathf.Lerp (0, 1, t*2/duration);
				}
				else{
					// On the final pass of the value-showing label the loop stops at the midpoint,
					// which leaves the real modifier large and opaque in the centre.
					if(showFinalValue && count == loops - 1) break;
					
					// The second half mirrors the first, moving down to y -35 while shrinking and
					// fading out. Lerp clamps its factor, so a t that overshoots ends exactly on
					// the end values.
					label.transform.localPosition = Vector3.Lerp (midPos, endPos, (t-duration/2)*2/duration);
					label.transform.localScale = Vector3.Lerp (endScale, startScale, (t-duration/2)*2/duration);
					label.alpha = Mathf.Lerp (1, 0, (t-duration/2)*2/duration);
				}
			}
			
			// After the midpoint break t is still at most the duration, but that break only
			// happens on the last loop.
			if(t > duration){
				t=0;
			}
			
			count++;
		}
	}
	
	//shows the skill + fate test combining into the test label while the selected test result slides into place
	public IEnumerator ShowTestResults(float startDelay){
		yield return new WaitForSeconds ( startDelay );
		float t = 0;
		float alpha = 0;
		float duration = 0.3f;
		
		// Skill and fate slide horizontally to x 0, keeping their own y and z, so they appear to
		// merge into the total.
		Vector3 skillEndPos = new Vector3(0,skillStartPos.y,skillStartPos.z);
		Vector3 fateEndPos = new Vector3(0,fateStartPos.y,fateStartPos.z);
		
		while(t < duration){
			yield return null;
			t += Time.deltaTime;
			
			alpha = Mathf.Lerp (1,0,t/duration);
			
			plusLabel.alpha = alpha;
			
			skillObject.transform.localPosition = Vector3.Lerp (skillStartPos, skillEndPos, t/duration);
			skillIcon.alpha = alpha;
			skillLabel.alpha = alpha;
			
			fateObject.transform.localPosition = Vector3.Lerp (fateStartPos, fateEndPos, t/duration);
			fateIcon.alpha = alpha;
			fateLabels[0].alpha = alpha;
		}
		
		AudioManager.TriggerEvent ( "Stop_UIStatCheck" );
		
		totalLabel.text = eventHandler.heroTestValue.ToString ();
		
		if(eventHandler.passedTest){
			totalDescLabel.text = Localization.instance.Get ("events_success");
			// The colour's alpha is set to 0 so the verdict starts invisible, and the loop below
			// fades it in.
			totalLabel.color = totalDescLabel.color = new Color32(255,245,153,0);
			AudioManager.TriggerEvent ( "Play_UIStatCheckSuccess" );
		}
		else{
			totalDescLabel.text = Localization.instance.Get ("events_failed");
			totalLabel.color = totalDescLabel.color = new Color32(210,101,255,0);
			AudioManager.TriggerEvent ( "Play_UIStatCheckFailure" );
		}
		
		t = 0;
		while(t < duration){
			yield return null;
			t += Time.deltaTime;
			
			totalLabel.alpha = Mathf.Lerp (0,1,t/duration);
			totalDescLabel.alpha = Mathf.Lerp (0,1,t/duration);
		}
		
		yield return new WaitForSeconds( 0.3f );
	}
	
	/// <summary>
	/// Stops the test animations and undoes everything they moved or faded, so the next test
	/// starts from the captured layout.
	/// </summary>
	public void TestButtonClicked(){
		// Stops the roll and result coroutines even mid-animation, so none of them keeps moving
		// the objects that are reset below.
		StopAllCoroutines();
		// Repeated here because ShowTestResults only stops the loop sound if it ran that far.
		AudioManager.TriggerEvent ( "Stop_UIStatCheck" );
		testObject.SetActive(false);
		
		foreach(UILabel label in fateLabels){
			label.gameObject.SetActive (false);
		}
		// ShowTestResults faded these in, so zeroing them keeps the next test's verdict hidden
		// until its own fade.
		totalLabel.alpha = 0;
		totalDescLabel.alpha = 0;
		
		skillObject.SetActive(false);
		skillObject.transform.localPosition = skillStartPos;
		skillIcon.alpha = 1;
		skillLabel.alpha = 1;
		plusLabel.alpha = 1;
		
		fateObject.SetActive(false);
		fateObject.transform.localPosition = fateStartPos;
		fateIcon.alpha = 1;
		
		//back to event handler...
		eventHandler.State = EventState.GotAcknowledgement;
	}
	
	public void SetupResults(){
		resultsObject.SetActive(true);
		
		// SetupQuestion moves bg back to the standard layout.
		bg.transform.localPosition = resultsPos;
		bg.transform.localScale = resultsScale;
		
		resultsTitle.GetComponent<UILocalize>().key = eventData.name + "_name";
		resultsTitle.SendMessage ("Localize", SendMessageOptions.DontRequireReceiver);
		
		string passString = string.Empty;
		// Compared by reference: option1 gives index 0 and anything else gives 1. For example,
		// event X with option2 failing uses the key X_1_failure.
		if(eventHandler.selectedOption == eventHandler.option1){
			passString = 0.ToString ();
		}
		else{
			passString = 1.ToString ();
		}
		
		if(eventHandler.passedTest){
			resultsDescription.GetComponent<UILocalize>().key = eventData.name + "_" + passString + "_success";
			resultsDescription.SendMessage("Localize", SendMessageOptions.DontRequireReceiver);
		}
		else{
			resultsDescription.GetComponent<UILocalize>().key = eventData.name + "_" + passString + "_failure";
			resultsDescription.SendMessage("Localize", SendMessageOptions.DontRequireReceiver);
		}
		
		int count = 0;
		Vector3 onePos = new Vector3(0,40,0);
		Vector3 twoPos = new Vector3(-80,40,0);
		
		// Rewards come from the effect list that matches the test outcome. Each shown reward takes
		// the next slot, so rewardObjects needs that many entries or the indexing throws.
		List<EventOptionEffect> results = eventHandler.passedTest ? eventHandler.selectedOption.successResultEffects : eventHandler.selectedOption.failureResultEffects;
		foreach(EventOptionEffect effect in results){
			if(effect is ChangeInventoryEffect){
				ChangeInventoryEffect effectData = effect as ChangeInventoryEffect;
				foreach(ItemInstance itemInstance in effectData.itemsToAdd){
					rewardObjects[count].gameObject.SetActive(true);
					rewardObjects[count].UpdateItem(itemInstance);
					
					// Keeps the data of the first two items shown; later items leave both fields
					// unchanged.
					if(rewardItem1 == null) rewardItem1 = itemInstance.itemData;
					else if(rewardItem2 == null) rewardItem2 = itemInstance.itemData;
					
					count++;
				}
			}
			else if(effect is ChangeStatsEffect){
				ChangeStatsEffect effectData = effect as ChangeStatsEffect;
				rewardObjects[count].gameObject.SetActive(true);
				UISprite statIcon = rewardObjects[count].transform.FindChild("statIcon").GetComponent<UISprite>();
				UILabel statLabel = rewardObjects[count].transform.FindChild("statLabel").GetComponent<UILabel>();
				
				// A stats effect shows only its first nonzero change, checked in the order
				// strength, wits, fate. If all three are zero, the slot is activated but count
				// does not advance, so the next reward reuses that slot.
				if(effectData.strengthChange != 0){
					Debug.Log("strength");
					statIcon.spriteName = "StatusStrengthIcon";
					statIcon.gameObject.SetActive(true);
					statLabel.GetComponent<UILocalize>().key = "stats_str";
					statLabel.GetComponent<UILocalize>().Localize();
					// The sign goes in front of the localized name: a change of 2 puts "+2 "
					// before it, and -1 puts "-1 " because the number already carries its minus.
					if(effectData.strengthChange >= 0)  statLabel.text = statLabel.text.Insert(0, "+" + effectData.strengthChange + " ");
					else statLabel.text = statLabel.text.Insert(0, effectData.strengthChange + " ");
					statLabel.gameObject.SetActive(true);
					count++;
				}
				else if(effectData.witsChange != 0){
					Debug.Log("wits");
					statIcon.spriteName = "StatusWitsIcon";
					statIcon.gameObject.SetActive(true);
					statLabel.GetComponent<UILocalize>().key = "stats_wits";
					statLabel.GetComponent<UILocalize>().Localize();
					if(effectData.witsChange >= 0)  statLabel.text = statLabel.text.Insert(0, "+" + effectData.witsChange + " ");
					else statLabel.text = statLabel.text.Insert(0, effectData.witsChange + " ");
					statLabel.gameObject.SetActive(true);
					count++;
				}
				else if(effectData.fateChange != 0){
					Debug.Log("fate");
					statIcon.spriteName = "StatusFateIcon";
					statIcon.gameObject.SetActive(true);
					statLabel.GetComponent<UILocalize>().key = "stats_fate";
					statLabel.GetComponent<UILocalize>().Localize();
					if(effectData.fateChange >= 0)  statLabel.text = statLabel.text.Insert(0, "+" + effectData.fateChange + " ");
					else statLabel.text = statLabel.text.Insert(0, effectData.fateChange + " ");
					statLabel.gameObject.SetActive(true);
					count++;
				}
			}
		}
		
		// Only slot 0 is repositioned: it is centred for a single reward and shifted 80 to the
		// left otherwise, including when there are no rewards.
		if(count == 1){
			rewardObjects[0].transform.localPosition = onePos;
		}
		else{
			rewardObjects[0].transform.localPosition = twoPos;
		}
	}
	
	public void ResultButtonClicked(){
		
		// Hides each slot's child parts as well as the slot itself, because SetupResults activates
		// statIcon and statLabel one by one and never hides them.
		for(int i = 0; i < rewardObjects.Length; i++){
			rewardObjects[i].transform.FindChild("icon").gameObject.SetActive(false);
			rewardObjects[i].transform.FindChild("background").gameObject.SetActive(false);
			rewardObjects[i].transform.FindChild("statIcon").gameObject.SetActive(false);
			rewardObjects[i].transform.FindChild("statLabel").gameObject.SetActive(false);
			rewardObjects[i].transform.gameObject.SetActive(false);
		}
		resultsObject.SetActive(false);
		windowsContainer.SetActive(false);
		itemInfoWindow.gameObject.SetActive(false);
		eventHandler.State = EventState.GotAcknowledgement;
	}
	
	void Update () {
		if( currentItem != null) {
			// Once neither the item nor the info window is hovered, the window closes and the
			// item's background drops to 0.6 alpha.
			if(!currentItem.IsOver && !itemInfoWindow.isOver){
				itemInfoWindow.gameObject.SetActive(false);
				currentItem.background.color = new Color(currentItem.background.color.r,currentItem.background.color.g,currentItem.background.color.b,0.6f);
				currentItem.UnselectItem();
			}
		}
	}
	
	private void SelectItem(UIInventoryItem item){
		if(currentItem != null){
			// The previous selection is unselected before the new item replaces it, so only one
			// item stays selected.
			currentItem.UnselectItem();
		}
		
		currentItem = item;
		
		//show item window with item's info
		itemInfoWindow.transform.gameObject.SetActive(true);
		itemInfoWindow.SendMessage("SetSelectedItem", item.itemStack, SendMessageOptions.DontRequireReceiver);
	}

	public void CloseInfoWindow(){
	}
}
