// Stand-in for NGUI's UIButtonTween: a button that plays the tweens of a group when clicked.
using UnityEngine;

public class UIButtonTween : MonoBehaviour {
	public bool resetOnPlay;
	public int tweenGroup;
}
