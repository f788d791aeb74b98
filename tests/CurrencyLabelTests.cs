/*
 * Checks that currency labels move toward the hero's new value a step per frame rather than
 * jumping, for scrap rising from 0 and Gekko credits falling.
 */
using Xunit;

public class CurrencyLabelTests {
	[Fact]
	public void ScrapLabelCountsFrameByFrameToTheHerosNewScrap() {
		HubScene scene = Play.Scene();
		scene.hero.Scrap = 40;
		Assert.Equal("0", scene.goldLabel.text);
		Play.Frames(1);
		int shown = int.Parse(scene.goldLabel.text);
		// One frame must show a value strictly between the old 0 and the new 40.
		Assert.InRange(shown, 1, 39);
		Play.Frames(60);
		Assert.Equal("40", scene.goldLabel.text);
	}

	[Fact]
	public void GekkoLabelStartsAtHeroValueAndCountsDown() {
		HubScene s = Play.Scene();
		s.hero.GekkoCredits = 90;
		UILabel l = Play.Add<UILabel>("g");
		l.gameObject.AddComponent<GekkoListener>();
		Play.Frames(1);
		Assert.Equal("90", l.text);
		s.hero.GekkoCredits = 7;
		int last = 90;
		for (int i = 0; i < 60; i++) {
			Play.Frames(1);
			Assert.Matches("^[0-9]+$", l.text);
			Assert.InRange(int.Parse(l.text), 7, last);
			last = int.Parse(l.text);
		}
		Assert.Equal(7, last);
	}
}
