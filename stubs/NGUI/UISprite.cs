// Stand-in for NGUI's UISprite: a widget showing a sprite of the UI atlas, by name.
public class UISprite : UIWidget {
	public string spriteName;
}
