// Stand-in for tk2d's tk2dSprite: a sprite of a sprite collection, chosen by name or id; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	// The collection: ids are given to sprite names in the order they are first used.
	static readonly List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>();

	public int spriteId;
	public Color color = Color.white;

	public tk2dSpriteDefinition CurrentSprite {
		get { return spriteId >= 0 && spriteId < definitions.Count ? definitions[spriteId] : null; }
	}

	void Awake () {
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>();
	}

	public void SetSprite (string name) {
		int id = definitions.FindIndex(d => d.name == name);
		if (id < 0) {
			id = definitions.Count;
			definitions.Add(new tk2dSpriteDefinition { name = name });
		}
		spriteId = id;
	}

	public void SetSprite (int id) {
		spriteId = id;
	}

	public void MakePixelPerfect () {
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(MathF.Round(s.x), MathF.Round(s.y), MathF.Round(s.z));
	}
}
