using UnityEngine;

/// <summary>
/// A MapInstance component designed to be attached to the teleport. It communicates with the game's progression flow to load maps.
/// </summary>
[AddComponentMenu("Shattered Planet/Placeables/Level Loader")]
public class TeleportLogic : MonoBehaviour{

	[HideInInspector]
	public bool IsActive = true;
	
	/// <summary>
	/// The UI question has to be answered before teleportation begins so cache the teleport target
	/// </summary>
	private GameObject _interactor;


    /// <summary>
    /// Whether or not this teleporter has been activated by an event
    /// </summary>
    private bool eventTriggered = false;

    /// <summary>
    /// The level to load.
    /// </summary>
    /// <value>The level to load.</value>
    public string levelToLoad;

    public GameObject teleportParticle;

    public bool isFinalTeleporter = false;

    /// <summary>
    /// Executes code when something taps this tile.
    /// </summary>
    /// <param name="interactor">Interactor.</param>
	public void OnInteract(GameObject interactor){
        // if player is in the HUB and has not worn armor or a weapon, they cannot enter the level. Show the player a message telling them how to fix it.
        if (interactor.tag == "Hero") {
            // This equipment check runs before the IsActive test, so the no-equipment question can
            // appear even while the teleport is switched off.
            HeroInstance heroData = interactor.GetComponent<HeroInstance>();
            if (heroData.HUBMap == true) {
                if (TutorialManagerLogic.CheckForHUBFinished() == true) {
                    if ((heroData.weapon.itemData == null) || (heroData.armor.itemData == null)) {
                        // Cached because OnPlayerSelection only receives the answer, not the hero.
                        _interactor = interactor;
                        GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
                        UIRootManager urm = uiRoot.GetComponent<UIRootManager>();
                        // The callback is named by string, so renaming OnPlayerSelection means
                        // changing this argument too.
                        urm.ShowQuestion(this.gameObject, "OnPlayerSelection", "question_noequip");
                        return;
                    }
                }
            }
        }
        // teleports only work if the isActive flag is on
		if (IsActive == false){
			return;
		}

		if (interactor.tag == "Hero"){
			HeroInstance heroData = interactor.GetComponent<HeroInstance>();

			// if the tutorial is not taking place, warp the player. Otherwise, show a tutorial message then warp.
			if (TutorialManagerLogic.instance == null) {
				if (heroData.HUBMap == true) {
					BeginTeleport(interactor);
				} else {
					_interactor = interactor;
					GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
					UIRootManager urm = uiRoot.GetComponent<UIRootManager>();
					urm.ShowQuestion(this.gameObject, "OnPlayerSelection", "question_exitlevel", true);
				}
			} else {
				TutorialManagerLogic.ShowTutorialMessage("TutorialLevel_Teleported");
				// Started by name so the coroutine can be addressed as a string; the hero is only
				// moved once the tutorial message has released the turn lock.
				StartCoroutine("WaitForIncMessageToClose", interactor);
			}
		}
	}


    /// <summary>
    /// Starts the teleport if the player answered the UI question with yes.
    /// </summary>
    /// <param name="isYes">If set to <c>true</c> is yes.</param>
	void OnPlayerSelection(bool isYes){
		if (isYes == true) {
			BeginTeleport(_interactor);
		} else {
			return;
		}
	}

    void Start() {
        // Disables this teleport for the tutorial map until the player kills the tutorial dummy.
        if (GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().HUBMap == true && TutorialManagerLogic.CheckForHUBFinished() == false) {
            // Start runs once, so the teleport stays off until something calls SetActive(true).
            SetActive(false);
        }
    }

    void OnEnable() {
        // A final teleporter stays hidden until it is activated by an event.
        if (isFinalTeleporter == true && eventTriggered == false) {
            // OnEnable also runs when ActivateByEvent reactivates the object, which is why
            // eventTriggered is checked here.
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a final teleporter that was hidden until an event activated it.
    /// </summary>
    public void ActivateByEvent() {
        Debug.Log("waaarg");
        // Must be set before SetActive(true), otherwise OnEnable would hide the object again
        // straight away.
        eventTriggered = true;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts the teleport
    /// </summary>
    /// <param name="interactor">Interactor.</param>
	void BeginTeleport(GameObject interactor){
        // save changes to the hero before moving on
        interactor.SendMessage("Save", SendMessageOptions.DontRequireReceiver);

		// Locks turns so nothing else acts while the hero walks onto the teleport; OnMoveFinished
		// sets the lock again.
		GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler.lockTurn = true;
		
		TileInstance selfTile = this.gameObject.GetComponent<PlaceableObjectInstance>().tile;
		
		
		// The hero moves onto this teleport's own tile, and OnMoveFinished handles the arrival. No
		// receiver option is passed, so the interactor must handle MoveOnTile.
		interactor.SendMessage("MoveOnTile", selfTile);
		
	}

    /// <summary>
    /// Waits until the turn is unlocked, then teleports the hero or asks the player whether to exit the level
    /// </summary>
    /// <param name="interactor">Interactor.</param>
	System.Collections.IEnumerator WaitForIncMessageToClose(GameObject interactor){
		// Polls every frame until the tutorial message releases the turn lock.
		while(GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler.lockTurn == true){
			yield return null;
		}

		HeroInstance heroData = interactor.GetComponent<HeroInstance>();
		if (heroData.HUBMap == true) {
			BeginTeleport(interactor);
		} else {
			_interactor = interactor;
			GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
			UIRootManager urm = uiRoot.GetComponent<UIRootManager>();
			urm.ShowQuestion(this.gameObject, "OnPlayerSelection", "question_exitlevel", true);
		}

		yield break;
	}

    /// <summary>
    /// Loaded a map if the hero moved onto itself
    /// </summary>
    public void OnMoveFinished(){
    GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>().turnHandler.lockTurn = true;

    // The save is loaded before it is changed so that fields not touched here keep their stored
    // values.
    BootSaveData saveData = new BootSaveData();
    saveData.Load();
    if(TutorialManagerLogic.instance != null){
     saveData.finishedTutorialMap = 1;
    }

    if (isFinalTeleporter == true) {
        // if this is the final tile, close the game
        Debug.Log("Do Gameover Stuff here!");

        // The final teleporter replaces the next level with the credits screen.
        GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().nextLevelName = "creditsScreen";
        // the game has been finished! Pass this into the mission selector level!
        PlayerPrefs.SetInt("FinishedGame", 1);
        PlayerPrefs.SetInt("JustFinishedGame", 1);

        // Because the game is finished, we must reset the gameplay save so that unlocked missions are balanced.
        saveData.gamePlaySave = 0;
        // Writes PlayerPrefs to disk at once, so the finished flags persist even if the game is
        // closed during the credits.
        PlayerPrefs.Save();
    } 

    // Saved on every arrival, including the tutorial flag set above.
    saveData.Save();


    if(GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().HUBMap == true){
         Debug.Log("This is a hub teleporter");
    }

    if(GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().HUBMap == true){
            GameObject.FindGameObjectWithTag ("UIRoot").SendMessage("ShowMissionSelector", SendMessageOptions.DontRequireReceiver);
        } else {
            // start the teleport process. Teleport function notifies us when it is done so that we may close the game
            GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>().StartCoroutine("UseTeleporter", levelToLoad);

            // GetInt returns 0 when the key is missing, so the first use stores 1.
            int orgCounter = PlayerPrefs.GetInt("teleportCounter");
            int newCounter = orgCounter + 1;
            PlayerPrefs.SetInt("teleportCounter", newCounter);
            Debug.Log("Teleporter counter is " + newCounter);

            SocialPlatformManager socialManager = GameObject.FindGameObjectWithTag("SocialPlatformManager").GetComponent<SocialPlatformManager>();
            socialManager.ReportStat(newCounter, "teleporters_used");
            // ReportAchievement only unlocks at progress 100 or more, so each counter is scaled to
            // its threshold. Integer division gives 999/10 = 99 and 1000/10 = 100.
            socialManager.ReportAchievement(newCounter / 10, "achv_teleport_1000");
            // Unlocks on the 100th use.
            socialManager.ReportAchievement(newCounter, "achv_teleport_100");
            // 20 uses × 5 = 100, so this unlocks on the 20th use.
            socialManager.ReportAchievement(newCounter * 5, "achv_teleport_20");
        }
    }

	public void SetActive(bool isActive){
		
		if(isActive == true){
			// The sprite names must exist in the tk2d sprite collection on this object.
			GetComponent<tk2dSprite>().SetSprite("interactable_teleporter1");
			IsActive = true;
		} else {
			GetComponent<tk2dSprite>().SetSprite("Interactable_TeleporterOff");
			IsActive = false;
		}
	}

}
