/*
 * Drives the daily login check through the lastBonus preference, a Unix time in seconds. With none
 * stored, the reward panel opens, and collecting pays the crystals, stores the item and closes the
 * panel. A stored time only triggers the reward from 17.5 hours back.
 */
using UnityEngine;
using Xunit;

public class DailyRewardTests {
	[Fact]
	public void FirstLoginRewardIsShownAndCollected() {
		HubScene s = Play.Scene();
		DailyRewardManager m = s.dailyRewardManager;
		DailyRewardPanelHandler p = s.dailyRewardPanel;
		m.CheckDailyLogin();
		Assert.True(p.gameObject.activeSelf);
		Assert.True(m.isCheckingDailyReward);
		// The check must have stored the current time; 2 s of slack covers a second boundary
		// passing between the check and Now.
		Assert.InRange(Now() - PlayerPrefs.GetInt("lastBonus"), 0, 2);
		int c = int.Parse(p.crystalLabel.text);
		Assert.Contains(c, m.crystalRewards);
		ItemInstance item = p.itemSlot.itemStack;
		Assert.Contains(item.itemData.refID, new[] { "medkit", "scrapmagnet" });
		Assert.Equal(item.itemData.spriteName, p.itemSlot.sprite.CurrentSprite.name);
		p.SendMessage("OnCollectClick");
		Assert.Equal(c, s.hero.Crystal);
		Assert.Same(item, s.metaGameData.metaInventory[0]);
		Assert.Equal(item.itemData.refID + ":1", PlayerPrefs.GetString("metaInventory"));
		Assert.False(m.isCheckingDailyReward);
		Assert.False(p.gameObject.activeSelf);
	}

	[Fact]
	public void RewardFrom17AndAHalfHoursOn() {
		foreach (var (hours, due) in new[] { (10.0, false), (17.4, false), (17.5, true) }) {
			HubScene s = Play.Scene();
			// 17.5 hours is 63000 s; 17.4 hours, 62640 s, still counts as too recent.
			int last = Now() - (int)(hours * 3600);
			PlayerPrefs.SetInt("lastBonus", last);
			s.dailyRewardManager.CheckDailyLogin();
			Assert.Equal(due, s.dailyRewardPanel.gameObject.activeSelf);
			Assert.Equal(due, s.dailyRewardManager.isCheckingDailyReward);
			Assert.Equal(due, PlayerPrefs.GetInt("lastBonus") != last);
		}
	}

	static int Now() {
		return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
