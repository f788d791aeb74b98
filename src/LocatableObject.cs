/*
 * Gives an object a map coordinate as its location.
 */
using UnityEngine;

public class LocatableObject : MonoBehaviour {
	public MapCoordinate location;
}
