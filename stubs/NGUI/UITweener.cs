// Stand-in for NGUI's UITweener: moves a value from its start to its end over `duration`, frame by frame.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;
	bool forward = true;

	public void Play (bool forward) {
		this.forward = forward;
		enabled = true;
	}

	public void Reset () {
		factor = forward ? 0f : 1f;
		OnUpdate(factor);
	}

	protected void Update () {
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Math.Clamp(factor + (forward ? step : -step), 0f, 1f);
		OnUpdate(factor);
		if (forward ? factor < 1f : factor > 0f) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void OnUpdate (float factor);
}
