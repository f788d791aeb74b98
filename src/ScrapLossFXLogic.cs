/*
 * Sends a particle trail from destinationObject's position, divided by the UIRoot scale, to a
 * point 1000 units below it over duration seconds. Once there it stops emitting and waits until no
 * particles remain. It then restores emission to 75, resets and deactivates itself, and notifies
 * the listener.
 */
using UnityEngine;

public class ScrapLossFXLogic : MonoBehaviour {
	
	[HideInInspector]
	public Vector3 startPosition;
	[HideInInspector]
	public Vector3 endPosition;
	
	public float duration;
	private float t = 0;
	
	private float emissionRate;
	
	public ParticleSystem particleSystem;
		
	public GameObject destinationObject;
	
	public GameObject listener;
	private float startTime;
	
	private Transform thisTransform;
		
	// Use this for initialization
	void Start () {
		emissionRate = 75f;
		StartFX(transform.localPosition);
		t = 0;
	}
	
	void Awake() {
		thisTransform = transform;
	}
	
	public void StartFX(Vector3 startPos) {
		particleSystem.Clear();
		
		startPosition = destinationObject.transform.position/GameObject.FindGameObjectWithTag("UIRoot").transform.localScale.x;
		
		//Set starting position
		thisTransform.localPosition = startPosition;
		
		//Trigger the beginning of this movement sequence
		startTime = Time.time;
	}
	
	void Update() {
		if (t < 1) {
			t += Time.deltaTime/duration;
			
			// Recomputed each frame from destinationObject's current position, in UIRoot units like
			// the start.
			endPosition = UIRootManager.GetScreenPos(destinationObject) - new Vector3(0,1000,0);
			
			thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
		} else {
			particleSystem.emissionRate = 0;
			// Waiting for particleCount to reach zero lets emitted particles finish before the
			// object hides. Emission is restored so the next activation emits again.
			if (particleSystem.particleCount == 0) {
				t = 0;
				particleSystem.emissionRate = emissionRate;
				thisTransform.localPosition = startPosition;
				thisTransform.gameObject.SetActive(false);
				
				if (listener != null) {
					listener.SendMessage("OnFXFinished");
				}
			}
		}
	}
}
