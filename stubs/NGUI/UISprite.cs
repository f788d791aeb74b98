// Stand-in for NGUI's UISprite: a widget showing a sprite of the UI atlas, by name.
using UnityEngine;

public class UISprite : UIWidget {
	public string spriteName;
	Vector3 size;

	// Sets the sprite's native size; without an atlas that is its scale when first made pixel perfect.
	public override void MakePixelPerfect () {
		if (size == Vector3.zero) { base.MakePixelPerfect(); size = transform.localScale; }
		transform.localScale = size;
	}
}
