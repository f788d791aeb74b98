/*
 * Holds the animation's current facing, one of four diagonal directions.
 */
using UnityEngine;

public class HeroAnimationManager : MonoBehaviour {
	public Facing facing;
}
