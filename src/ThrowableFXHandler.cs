/*
 * Moves the object along an arc to a destination, as a coroutine the caller must start. It then
 * spawns the ThrowableImpact prefab there, tells the hero OnAnimationFinished and destroys itself.
 * Vertical velocity falls from 300 to -300, so the height rises and then drops back.
 */
using UnityEngine;
using System.Collections;

public class ThrowableFXHandler : MonoBehaviour {
	
	/**
	 * Start arc movement across x,y
	 * speed multiplies passed in speed by distance
	 */
	public IEnumerator StartAnimation(Vector3 destination) {
		
		Transform thisTransform = transform;
		Vector3 startPos = thisTransform.position;
		
		float height = 0;
		float jumpPower = 300.0f;
		float verticalVelocity = jumpPower;
		float curTime = 0;
		float jumpTime = .2f;
		
		// Flight time is 0.2 seconds per 100 units, so 500 units take 1 second. A zero distance
		// skips the loop and the impact appears at once.
		float distance = Vector3.Distance(startPos, destination)/100;
		
		while (curTime < jumpTime*distance) {
			curTime += Time.deltaTime;
			height += verticalVelocity*Time.deltaTime;
			verticalVelocity = Mathf.Lerp(jumpPower, -jumpPower, curTime/(jumpTime*distance));
			
			Vector3 basePos = Vector3.Lerp(startPos, destination, curTime/(jumpTime*distance));
			Vector3 resultantPos = basePos + Vector3.up * height;
			
			thisTransform.position = resultantPos;
			
			yield return null;
			
		}
		
		Instantiate(Resources.Load("FX/ThrowableImpact") as GameObject, destination, Quaternion.identity);
		
		HeroInstance hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		hero.SendMessage("OnAnimationFinished", SendMessageOptions.RequireReceiver);
		
		Destroy(gameObject);
	}
}
