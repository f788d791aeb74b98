/*
 * Drops an item sprite onto a point near the hero. StartFX places it 600 units above that point
 * and resets the timer. Update then slides it down while fading alpha from 0 to 1 over 0.7
 * seconds, deactivates the object and sends OnFXFinished with itemIndex to the listener. Each
 * StartFX call restarts the drop.
 */
using UnityEngine;

public class ItemUseFXLogic : MonoBehaviour {
	
	[HideInInspector]
	public Vector3 startPosition;
	[HideInInspector]
	public Vector3 endPosition;
	private float t = 0;
	private float duration = .7f;
	
	public UIItemHandler itemHandler;
	public int itemIndex;
	
	public Vector3 destination;
		
	public tk2dSprite sprite;
	
	public GameObject listener;
	private float startTime;
	
	
	public void StartFX (Vector3 location, Vector3 scale) {
		Transform heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
		
		UIRoot uiRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
		float adjustment = (float)uiRoot.manualHeight/(float)Screen.height;
		float horzAdj = 10f;
		
		transform.localScale = scale;
		if (scale.x < 0) {
			horzAdj *= -1;
		}
		
		// The hero offset is scaled into UI units, raised 220 and shifted 10 right, or 10 left
		// when the sprite is flipped. For example, an offset of 50 at adjustment 0.5 gives x 35,
		// or 15 if scale.x is negative.
		destination = new Vector3((location.x - heroTransform.position.x) * adjustment + horzAdj, (location.y - heroTransform.position.y) * adjustment + 220f, transform.localPosition.z);
		startPosition = destination + new Vector3(0,600.0f,0);
		
		sprite.color = Color.white;
		transform.localPosition = startPosition;
		startTime = Time.time;
		t = 0;
	}
	
	void Update() {
		if (t < duration) {
			t += Time.deltaTime;
			endPosition = destination;
			transform.localPosition = Vector3.Lerp(startPosition, endPosition, t/duration);
			sprite.color = new Color(1, 1, 1, t/duration);
		} else {
			t = 0;
			transform.gameObject.SetActive(false);
			if (listener != null) {
				listener.SendMessage("OnFXFinished", itemIndex);
			}
		}
	}
}
