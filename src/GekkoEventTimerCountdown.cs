using UnityEngine;
using System;

public class GekkoEventTimerCountdown : MonoBehaviour {


	UILabel label;
	
	// Use this for initialization
	void Awake () {
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		
		TimeSpan ts = SceneLoader.gekkoEventEndDate.Subtract(System.DateTime.Now);
		
		// Only whole days and hours show; after the end date both turn negative.
		label.text = ts.Days.ToString()+"d "+ts.Hours.ToString()+"h";
	}
}
