// Stand-in for NGUI's UITexture: a widget showing a texture through its material.
using UnityEngine;

public class UITexture : UIWidget {
	public Material material;
}
