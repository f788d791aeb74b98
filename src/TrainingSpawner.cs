using UnityEngine;

/// <summary>
/// A placeable object that opens the level up window when the hero interacts with it.
/// </summary>
public class TrainingSpawner : MonoBehaviour {
    
    /// <summary>
    /// The level up panel shown when the hero interacts with this object.
    /// </summary>
    private LevelUpPanelHandler levelUpPanel;

    /// <summary>
    /// Removes the object if it is instantiated in the selection level and the player has not defeated the tutorial dummy yet.
    /// </summary>
    void Start() {
        if (TutorialManagerLogic.CheckForHUBFinished() == false) {
            // Destroy takes effect at the end of the frame, so the object still exists for the
            // rest of this frame.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Shows the player the level up window.
    /// </summary>
    /// <param name="interactor">Object interacting with the spawner. Should always be the hero</param>
	public void OnInteract(GameObject interactor){
		if (interactor.tag == "Hero"){
			// stop the hero's current path
			GameObject.FindGameObjectWithTag("Hero").GetComponent<MovingObject>().ClearPath();
			GameObject.FindGameObjectWithTag("Hero").GetComponent<MovingObject>().Stop();

            // The lookup is cached after the first interaction. GameObject.Find only returns
            // active objects, so levelUpPanel stays null while the panel is inactive, and no
            // window opens until the panel is active again.
            if (levelUpPanel == null) {
                GameObject levelUpPanelObj = GameObject.Find("Level Up Panel");
                if (levelUpPanelObj != null) {
                    levelUpPanel = levelUpPanelObj.GetComponent<LevelUpPanelHandler>();
                }
            }

            if (levelUpPanel != null) levelUpPanel.ShowLevelUpWindow();
		}
	}
}
