// Stand-in for NGUI's TweenAlpha: fades the widget on its object, else its panel.
public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;

	protected override void OnUpdate (float factor) {
		float a = from + (to - from) * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) {
			widget.alpha = a;
		} else {
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.alpha = a;
		}
	}
}
