// Stand-in for SmoothMoves' BoneAnimation: a bone-animated mesh; no animation can be drawn, so playing is logged.
using UnityEngine;

namespace SmoothMoves {
	public class BoneAnimation : MonoBehaviour {
		public Color meshColor = Color.white;

		public void Play () {
			Debug.Log(gameObject.name + ": BoneAnimation Play");
		}

		public void SetMeshColor (Color color) {
			meshColor = color;
		}
	}
}
