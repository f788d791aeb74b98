using UnityEngine;

public class DisableWhenNotGekkoEvent : MonoBehaviour {
    
    // Use this for initialization
	void Start () {
		
        // Only the exact string "no" hides this object. Any other value leaves it shown.
        if(SceneLoader.gekkoEventOn == "no") {
            gameObject.SetActive(false);
        }
    }
	
    // Update is called once per frame
	void Update () {
	
	}
}
