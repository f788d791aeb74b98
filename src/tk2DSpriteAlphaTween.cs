/*
 * Fades a tk2d sprite's alpha from 0 to 1 over duration seconds, keeping its colour. With
 * pingPongOnce it then fades back to 0 and destroys its object. With only playOnce it destroys the
 * object after the fade-in, and with neither it repeats the fade-in.
 */
using UnityEngine;

public class tk2DSpriteAlphaTween : MonoBehaviour {
	
	private tk2dSprite sprite;
	
	private float timer = 0;
	public float duration = 1;
	
	public bool playOnce = true;
	public bool pingPongOnce = true;
	private bool playForward = true;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		sprite.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {
		if (timer < duration) {
			timer += Time.deltaTime;
			if (playForward) {
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, (timer/duration));
			} else {
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - (timer/duration));
			}
		} else {
			timer = 0;
			if (pingPongOnce) {
				if (playForward) {
					playForward = !playForward;
				} else {
					Destroy(this.gameObject);
				}
			} else if (playOnce) {
				Destroy(this.gameObject);
			}
		}
	}
}
