/*
 * Turns a melee impact to match the hero's facing when it starts, then begins the inherited
 * DestroyImpact coroutine by name.
 */
using UnityEngine;


public class MeleeImpactFXHandler : ImpactFXHandler {
	
	// Use this for initialization
	void Start () {
		SetFacing();
		StartCoroutine("DestroyImpact");
	}
	
	/**
	 * Flip the impact based on facing
	 */
	void SetFacing() {
		HeroAnimationManager anim = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroAnimationManager>();
		
		// The angles mirror 25 degrees across the axes: 25, 180-25, 180+25 and 360-25. Any other
		// facing leaves the rotation as it is.
		switch(anim.facing) {
		case Facing.BackRight:
			transform.localRotation = Quaternion.Euler(new Vector3(0,0,25));
			break;
		
		case Facing.BackLeft:
			transform.localRotation = Quaternion.Euler(new Vector3(0,0,155));
			break;
		
		case Facing.FrontLeft:
			transform.localRotation = Quaternion.Euler(new Vector3(0,0,205));
			break;
		
		case Facing.FrontRight:		
			transform.localRotation = Quaternion.Euler(new Vector3(0,0,335));
			break;
		}
	}
}
