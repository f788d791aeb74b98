// Stand-in for tk2d's tk2dSpriteDefinition: one sprite of a sprite collection.
public class tk2dSpriteDefinition {
	public string name;
}
