/*
 * Flies a particle trail from its start to destinationObject over duration seconds with a fading
 * vertical wobble. On arrival it stops emitting and waits for every particle to die. It then
 * resets and deactivates itself and sends OnFXFinished to the listener.
 */
using UnityEngine;

public class ScrapFXLogic : MonoBehaviour {
	
	public Vector3 startPosition;
	public Vector3 endPosition;
	
	public float duration;
	private float t = 0;
	
	private float emissionRate;
	
	public ParticleSystem particleSystem;
		
	public GameObject destinationObject;
	
	public bool originIsUI;
	
	public GameObject listener;
	private float startTime;
	
	public float scale = 40;
	
	private Transform thisTransform;
	
	// Use this for initialization
	void Start () {
		// StartFX runs here with the current local position, which keeps a position set by an
		// earlier StartFX call.
		emissionRate = 35f;
		StartFX(transform.localPosition);
		t = 0;
	}
	
	void Awake() {
		thisTransform = transform;
	}
	
	public void StartFX(Vector3 startPos) {
		particleSystem.Clear();
		
		//Set starting position
		startPosition = startPos;
		thisTransform.localPosition = startPosition;
		
		//Trigger the beginning of this movement sequence
		startTime = Time.time;
	}
	
	void Update() {
		if (t < 1) {
			t += Time.deltaTime/duration;
			
			// A sine wobble at 15 radians per second whose height shrinks as progress grows: with
			// scale 40, half way through it peaks at 20.
			Vector3 pulse = new Vector3(0,Mathf.Sin((Time.time - startTime)*15)*scale*(1-t),0);
			
			if (originIsUI) {
				// The destination is read again each frame, so the trail follows a moving target.
				endPosition = thisTransform.parent.InverseTransformPoint(destinationObject.transform.position);
			} else {
				endPosition = destinationObject.transform.position/GameObject.FindGameObjectWithTag("UIRoot").transform.localScale.x;
			}
			endPosition.z = startPosition.z;
			
			thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t) + pulse;
		} else {
			particleSystem.emissionRate = 0;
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
