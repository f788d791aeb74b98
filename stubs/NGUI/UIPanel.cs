// Stand-in for NGUI's UIPanel: the group of widgets drawn together, with a shared alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}
