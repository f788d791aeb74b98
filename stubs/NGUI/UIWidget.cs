// Stand-in for NGUI's UIWidget: the base of the UI's labels, sprites and textures, with a tint and alpha.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	// Without an atlas the widget's pixel size is unknown, so only its scale and position are snapped to whole pixels.
	public virtual void MakePixelPerfect () {
		Vector3 s = transform.localScale, p = transform.localPosition;
		transform.localScale = new Vector3(MathF.Round(s.x), MathF.Round(s.y), s.z);
		transform.localPosition = new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z));
	}
}
