using Xunit;

public class CurrencyLabelTests {
	[Fact]
	public void ScrapLabelCountsFrameByFrameToTheHerosNewScrap() {
		HubScene scene = Play.Scene();
		scene.hero.Scrap = 40;
		Assert.Equal("0", scene.goldLabel.text);
		Play.Frames(1);
		int shown = int.Parse(scene.goldLabel.text);
		Assert.InRange(shown, 1, 39);
		Play.Frames(60);
		Assert.Equal("40", scene.goldLabel.text);
	}
}
