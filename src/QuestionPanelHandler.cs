/*
 * Shows a yes/no question window and reports the answer by sending a message to a named method on
 * a source object: true for yes, false for no or close. While the window is open, the turn
 * handler's lockTurn is set. On closing it is cleared, unless the caller asked to keep it locked
 * and the answer was yes.
 */
using System;
using UnityEngine;

public class QuestionPanelHandler : MonoBehaviour
{

    public GameObject questionWindow = null;
    public UILabel questionLabel = null;

    /// <summary>
    /// Source and callback come from the latest ShowQuestion call; a new call replaces them.
    /// </summary>
    GameObject src = null;

    string callbackFunction = "";

    TurnHandler turnHandler;

    bool keepTurnLocked = false;

    public void ShowQuestion(GameObject src, string callbackFunction, string question) {
        this.ShowQuestion(src, callbackFunction, question, false);
    }

    public void ShowQuestion(GameObject src, string callbackFunction, string question, bool _keepTurnLocked) {
        AudioManager.TriggerEvent("Play_UIPopUpAppear", AudioManager.instance.gameObject);

        // The turn handler is looked up once and then reused.
        if (turnHandler == null) {
            turnHandler = GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler;
        }
        
        GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler.lockTurn = true;
        
        this.questionLabel.text = Localization.instance.Get(question);
        
        this.src = src;
        this.callbackFunction = callbackFunction;

        GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRootManager>().CloseNonEssentialUI();
        this.questionWindow.SetActive(true);
        
        this.keepTurnLocked = _keepTurnLocked;

        this.turnHandler.lockTurn = true;
    }

    private void OnYesClick() {
        Debug.Log((src != null ? src.name : "") + ", " + callbackFunction);
        if (src != null && callbackFunction != String.Empty) {
            // An inactive source object is activated before the answer is sent to it.
            if (!src.activeSelf) {
                src.SetActive(true);
            }
            src.SendMessage(callbackFunction, true, SendMessageOptions.DontRequireReceiver);
        }

        CloseWindow();
    }

    private void OnNoClick() {
        if (src != null && callbackFunction != String.Empty) {
            if (!src.activeSelf) {
                src.SetActive(true);
            }
            src.SendMessage(callbackFunction, false, SendMessageOptions.DontRequireReceiver);
        }
        
        // A no answer always unlocks the turn, whatever was passed as _keepTurnLocked.
        this.keepTurnLocked = false;
        CloseWindow();
    }

    private void OnCloseButtonClick() {
        // Closing the window counts as a no answer.
        this.OnNoClick();
    }
    
    private void CloseWindow() {
        this.questionWindow.SetActive(false);

        if (keepTurnLocked) {
            this.turnHandler.lockTurn = true;
        }
        else {
            this.turnHandler.lockTurn = false;
        }
    }
}
