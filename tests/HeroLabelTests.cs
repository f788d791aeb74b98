/*
 * Checks two hero-driven UI pieces on a played scene: the fate label, built from base fate, class
 * bonus, temporary fate and equipment bonus, and the research bar's animation from starting XP to
 * current XP. Bar seeds the hero with 20 XP at level 1 rising to 60 XP at the given level, 40
 * gained and 100 XP per level.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HeroLabelTests {
	[Fact]
	public void FateLabelShowsFateAndBonuses() {
		HeroInstance h = Play.Scene().hero;
		// Base 3 plus class bonus 2 reads 5, followed by the temporary +1; toggling the object
		// refreshes the label to 6.
		h.fate = 3; h.classData.fateBonus = 2; h.tempFate = 1;
		UILabel l = Play.Add<UILabel>("f");
		l.gameObject.AddComponent<FateListener>();
		Play.Frames(1);
		Assert.Equal("5 +1", l.text);
		h.fate = 4;
		l.gameObject.SetActive(false);
		l.gameObject.SetActive(true);
		Assert.Equal("6 +1", l.text);
		h.tempFate = -2;
		// Setting Scrap must refresh the label as well, which shows the new temporary -2; after
		// the armor swap its fate bonus of 3 is appended.
		h.Scrap = 1;
		Assert.Equal("6 -2", l.text);
		ItemInstance old = h.armor;
		h.armor = new ItemInstance { itemData = new ItemData { fateBonus = 3 } };
		h.AddToInventory(old, false);
		Assert.Equal("6 -2 +3", l.text);
	}

	[Fact]
	public void ResearchBarGrowsWithoutLevelUp() {
		ResearchLevelBar b = Bar(1);
		Play.Frames(3);
		Assert.Equal(0.29f, b.prevXPBar.transform.localScale.x, 3);
		Assert.InRange(b.curXPBar.transform.localScale.x, 0.3f, 0.56f);
		Play.Seconds(3);
		Assert.Equal(0.57f, b.curXPBar.transform.localScale.x, 3);
		Assert.Equal(0.57f, b.prevXPBar.transform.localScale.x, 3);
		Assert.Equal("1", b.levelLabel.text);
		Assert.Equal("+40", b.xpGainedLabel.text);
	}

	[Fact]
	public void ResearchLabelStepsThroughLevelsGained() {
		ResearchLevelBar b = Bar(3);
		List<string> seen = new List<string> { "1" };
		for (int i = 0; i < 600; i++) {
			Play.Frames(1);
			if (seen[seen.Count - 1] != b.levelLabel.text) seen.Add(b.levelLabel.text);
			// While fewer than three levels have been seen, the gain label must stay hidden; it
			// shows +40 only after the label reaches 3.
			if (seen.Count < 3) Assert.False(b.xpGainedLabel.gameObject.activeSelf);
		}
		Assert.Equal(new[] { "1", "2", "3" }, seen);
		Assert.True(b.xpGainedLabel.gameObject.activeSelf);
		Assert.Equal("+40", b.xpGainedLabel.text);
	}

	static ResearchLevelBar Bar(int level) {
		HeroInstance h = Play.Scene().hero;
		h.startingResearchLevel = 1; h.researchLevel = level;
		h.startingResearchXP = 20; h.researchXP = 60; h.researchXPGained = 40;
		h.researchLevelUp = new[] { 100, 100, 100, 100 };
		ResearchLevelBar b = Play.Add<ResearchLevelBar>("Research Bar");
		b.prevXPBar = Play.Add<UISprite>("prev", b.gameObject);
		b.curXPBar = Play.Add<UISprite>("cur", b.gameObject);
		b.levelLabel = Play.Add<UILabel>("level", b.gameObject);
		b.xpGainedLabel = Play.Add<UILabel>("xp", b.gameObject);
		b.xpGainedLabel.gameObject.SetActive(false);
		return b;
	}
}
