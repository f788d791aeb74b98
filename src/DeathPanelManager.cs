/*
 * Runs the end-of-run panel. SetupDeathPanel finds the hero and the scene loader and fills the
 * record labels. It lays out the reward area and continue button for the mission type and builds a
 * localized obituary from the hero's statuses, which ShowTextSlowly then types out. It also
 * credits Survival crystals and saves. BackgroundClicked skips the typing, and ObitFinished then
 * reveals the records and continue button. Update replays the reward glow after OnStop,
 * OnShareClick starts a single CaptureScreenshot handshake with ScreenshotManager, and EndLevel
 * loads the hub.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DeathPanelManager : MonoBehaviour {

	HeroInstance hero;
	public UILabel obitLabel;
	public UISprite spotlight;
	public GameObject screenshotButton;
	public UISprite screenshotFlash;
	public GameObject continueButton;
	public GameObject recordParent;
	public UILabel distanceLabel;
	public UILabel cloneLevelLabel;
	public UILabel scrapLabel;
	public UILabel exploredLabel;
    public GameObject rewardPanel;
	public UILabel distanceRewardLabel;
	public UILabel rewardAmountLabel;
	public UISprite twitterSprite;
	public UISprite twitterBackground;

	ScreenshotManager screenshotManager;
	
	/// <summary>
	/// Local positions for the continue button: Survival, which keeps the reward panel, sits 50
	/// units lower than Mission, which hides it.
	/// </summary>
	Vector3 survivalPos = new Vector3(-170f, 70f, 0f);
	Vector3 missionPos = new Vector3(-170f, 120f, 0f);
	
	/// <summary>
	/// Set true by SetupDeathPanel and cleared by OnStop; Update replays the glow tweens only while
	/// it is false.
	/// </summary>
	public bool tweenIsPlaying;
	TweenAlpha tweenAlpha;
	TweenScale tweenScale;
	float tweenTimer;
	float tweenDelay = 3f;
	public bool isSharing;

	/// <summary>
	/// True while ShowTextSlowly is typing; BackgroundClicked checks it before skipping to the full
	/// sentence.
	/// </summary>
	bool AnimatingText;
	
	string fullSentence = string.Empty;

	public void Start() {
		Time.timeScale = 1f;
	}

	public void SetupDeathPanel(){
		MissionType mission = GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().missionInfo.missionType;
		hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		
		screenshotManager = GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().ScreenshotManager;
		
		tweenScale = transform.Find("BottomRightAnchor/RewardWindow/GlowParent").GetComponent<TweenScale>();
		tweenAlpha = transform.Find("BottomRightAnchor/RewardWindow/GlowParent/GlowSprite").GetComponent<TweenAlpha>();
		
		tweenIsPlaying = true;
		
		distanceLabel.text = "[8FB2FF]" + hero.levelDepth + " " + (hero.distanceHighScore ? Localization.instance.Get("death_newrecord") : string.Empty);
		cloneLevelLabel.text = hero.level + " " + (hero.xpHighScore ? Localization.instance.Get("death_newrecord") : string.Empty);
		// Shows scrap gained this run, e.g. 250 held minus 100 at run start gives 150.
		scrapLabel.text = "[FFBC70]" + (hero.scrap - hero.startRunScrap).ToString() + " " + (hero.scrapHighScore ? Localization.instance.Get("death_newrecord") : string.Empty);
		Debug.Log ("Discovered tiles: " + hero.totalTiles);
		exploredLabel.text = "[8FB2FF]" + hero.totalTiles + "m²";
        distanceRewardLabel.text = Localization.instance.Get("death_distancereward").Replace("[distance]", hero.levelDepth.ToString());

        // Survival shows the crystal reward, Mission hides the reward panel, and Practice keeps
        // the default layout.
        switch (mission) {
		case MissionType.Survival:
		rewardAmountLabel.text = "[B5FFC5]" + hero.crystalReward + "[-]";
		continueButton.transform.localPosition = survivalPos;
		break;
		case MissionType.Mission:
		rewardPanel.SetActive(false);
		continueButton.transform.localPosition = missionPos;
		break;
		case MissionType.Practice:
		break;
		}
		
		string hName = hero.heroName;
		fullSentence = Localization.instance.Get("death_obituary");
		Debug.Log (fullSentence);
		// List.Remove drops only the first null entry, so the loop below still checks each item
		// for null.
		hero.statusList.Remove(null);
		
		List<Status> lStatusList = new List<Status>();

		foreach(StatusInstance statInst in hero.statusList) {
			if(statInst != null && statInst.statusData != null) {
				lStatusList.Add (statInst.statusData);
			}
		}
		
		// Highest obitWeight first: index 0 supplies the phrase, and indexes 1 and 2 supply the
		// adjectives.
		lStatusList = lStatusList.OrderByDescending(o => o.obitWeight).ToList();
		foreach(Status stat in lStatusList) {

			if(stat == null) {
				Debug.Log("Status is null! This is impossible and should never happen!");
			}
			if(stat.statusName == null) {
				Debug.Log("Status name is null!");
			}
			if(stat.obitPhrase == null) {
				Debug.Log("Obituary phrase is null!");
			}
		}

		// Key is status name + "_phrase_" + gender; e.g. a top status named Burned with gender
		// Male looks up "Burned_phrase_Male", lower-cased.
		string phraseName = Localization.instance.Get(lStatusList[0].name + "_phrase_" + hero.classData.gender).ToLower();
		string firstAdj = string.Empty;
		string secondAdj = string.Empty;
		if(lStatusList.Count >= 3) {
			// A status whose obitAdjective is empty contributes its localized name instead of its
			// adjective.
			firstAdj = lStatusList[1].obitAdjective == string.Empty ? 
				Localization.instance.Get(lStatusList[1].name + "_name_" + hero.classData.gender).ToLower() : 
					Localization.instance.Get(lStatusList[1].name + "_adj_" + hero.classData.gender).ToLower();
			secondAdj = lStatusList[2].obitAdjective == string.Empty ? 
				Localization.instance.Get(lStatusList[2].name + "_name_" + hero.classData.gender).ToLower() : 
					Localization.instance.Get(lStatusList[2].name + "_adj_" + hero.classData.gender).ToLower();
			fullSentence = fullSentence.Replace("[adj1]", firstAdj).Replace("[adj2]", secondAdj).Replace("[heroName]", hName).Replace("[phrase]", phraseName);
		
		} else if(lStatusList.Count == 2) {
			firstAdj = lStatusList[1].obitAdjective == string.Empty ? 
				Localization.instance.Get(lStatusList[1].name + "_name_" + hero.classData.gender).ToLower() : 
					Localization.instance.Get(lStatusList[1].name + "_adj_" + hero.classData.gender).ToLower();
			// The German template joins the adjectives with "und", so different placeholder text
			// must be stripped than in other languages.
			if(Localization.instance.currentLanguage == "Deutsch")
			{
				fullSentence = fullSentence.Replace("[adj1] ", firstAdj).Replace("und [adj2]", string.Empty);
			}
			else
			{
				fullSentence = fullSentence.Replace("[adj1]", firstAdj).Replace("[adj2] ", string.Empty);
			}
			fullSentence = fullSentence.Replace("[heroName]", hName).Replace("[phrase]", phraseName);
		
		} else if(lStatusList.Count == 1) {
			if(Localization.instance.currentLanguage == "Deutsch")
			{
				fullSentence = fullSentence.Replace("[adj1] und [adj2].", string.Empty);
			}
			else
			{
				fullSentence = fullSentence.Replace("[adj1], ", string.Empty).Replace("[adj2] ", string.Empty);
			}
			fullSentence = fullSentence.Replace("[heroName]", hName).Replace("[phrase]", phraseName);
		}
		

		Debug.Log (fullSentence);
		// The period is appended to every variant before typing starts, and the same string is
		// what BackgroundClicked shows.
		fullSentence += ".";
		
		StartCoroutine(ShowTextSlowly(fullSentence, obitLabel));
		
		// Survival credits the crystal reward and stores the reached depth under
		// LastDistanceAchieved; Mission hides the reward labels.
		switch (mission) {
		case MissionType.Survival:
			hero.Crystal += hero.crystalReward;
			PlayerPrefs.SetInt("LastDistanceAchieved", hero.levelDepth);
			break;
		case MissionType.Mission:
			distanceRewardLabel.gameObject.SetActive(false);
			rewardAmountLabel.gameObject.SetActive(false);
			break;
		case MissionType.Practice:
			break;
		}
		
		// Runs after the rewards above have been applied.
		GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().SaveGlobalData();
		GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().SaveDataLog(DataLogManager.SaveFileName);
	}

	void Update() {
		// Counts up only after OnStop; once more than tweenDelay (3 s) passes, both glow tweens
		// are reset and replayed, and the flag blocks counting until the next OnStop.
		if(!tweenIsPlaying) {
			tweenTimer += Time.deltaTime;			
			if(tweenTimer > tweenDelay) {
				ResetTweens ();
				tweenTimer = 0;
				tweenAlpha.Play(true);
				tweenScale.Play(true);
				tweenIsPlaying = true;
			}
		}
	}
	
	void OnStop() {
		tweenIsPlaying = false;
	}
	
	void ResetTweens() {
		if (tweenAlpha) {
			tweenAlpha.Reset();
			tweenAlpha.enabled = true;
		}
		
		if (tweenScale) {
			tweenScale.Reset();
			tweenScale.enabled = true;
		}
	}
	
	public void OnShareClick() {
		if(!screenshotButton.collider.enabled) {
			Debug.Log ("Collider is already disabled?");
		}
		// The collider is turned off before the isSharing check, so further clicks reach neither
		// branch.
		screenshotButton.collider.enabled = false;
		if(!isSharing) {
			isSharing = true;
			Debug.Log ("Screenshot button clicked");
			StartCoroutine("CaptureScreenshot");
		} else {
			Debug.Log ("Already taking screenshot");
		}
	}
	
	/// <summary>
	/// Flashes the screen, flags ScreenshotManager with the obituary as subtitle, then waits for
	/// the manager to clear takingScreenshot.
	/// </summary>
	public IEnumerator CaptureScreenshot() {
		
		TweenAlpha tween = screenshotFlash.GetComponent<TweenAlpha>();
		tween.Reset();
		tween.Play(true);
		
		screenshotManager.takeHiResShot = true;
		screenshotManager.takingScreenshot = true;
		
		screenshotManager.subtitle = obitLabel.text;
		
		// The short wait gives the flash a head start before polling; the loop then checks once
		// per frame.
		yield return new WaitForSeconds(0.2f);
		
		while (screenshotManager.takingScreenshot) {
			yield return null; 
		}
		
		
		isSharing = false;
		// The button stays disabled and twitterSprite becomes the SettingsCheck sprite, so each
		// panel shares once.
		screenshotButton.collider.enabled = false;
		twitterSprite.spriteName = "SettingsCheck";
		twitterBackground.enabled = false;
	}
	
	public void EndLevel() {
		AudioManager.TriggerEvent("Stop_Death", gameObject);
		AudioManager.StopAmbientSound();
		AudioManager.StopExploreMusic();
		Debug.Log ("Loading new level");
		Application.LoadLevel("hubloadscreen");
		// Resets time scale to normal for the next scene.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Reveals one more character per step; e.g. "Ab." shows "", "A", "Ab", "Ab." with a
	/// timePerLetter wait after each, then calls ObitFinished.
	/// </summary>
	IEnumerator ShowTextSlowly(string aniMessage, UILabel messageLabel) {
		AnimatingText = true;
		int lettersInText = 0;
		foreach(char c in aniMessage) {
			lettersInText++;
		}
		
		float timePerLetter = 0.01801802f;

		int letterIndex = 0;
		// The bound is inclusive, so the final pass shows the whole string.
		while(letterIndex <= lettersInText) {

			messageLabel.text = aniMessage.Substring(0, letterIndex);
			yield return new WaitForSeconds(timePerLetter);
			letterIndex++;
		}
		
		AnimatingText = false;
		ObitFinished ();
	}

	void BackgroundClicked() {
		if(AnimatingText) {
			// Stops every coroutine this component started, not only the typewriter, then shows
			// the full sentence at once.
			StopAllCoroutines();
			AnimatingText = false;
			obitLabel.text = fullSentence;
			ObitFinished();
		}
	}
	
	void ObitFinished() {

		recordParent.SetActive (true);
		continueButton.SetActive (true);
	}


}
