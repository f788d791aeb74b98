/*
 * Tests the death panel shown after a run. Panel sets up a hero with fixed run results and
 * weighted statuses, wires every public field of DeathPanelManager to a named child object, then
 * calls SetupDeathPanel. The tests check the result labels and saved preferences, the obituary
 * typing out over time, the reward glow replaying, and the share button taking a single
 * screenshot.
 */
using UnityEngine;
using Xunit;

public class DeathPanelTests {
	/// <summary>
	/// Full obituary for statuses of weights 3, 2 and 1. As the tests expect, the heaviest gives
	/// the phrase, the next the name and the third the adjective, each with the gender suffix.
	/// </summary>
	const string Obit = "Here lies Clone, w1_adj_male w2_name_male, who w3_phrase_male.";
	static HubScene scene;

	[Fact]
	public void SurvivalRun() {
		var d = Panel(MissionType.Survival, 3, 2, 1);
		string r = "[FFE97F]New record![-]";
		// Scrap shows 340 - 120 = 220, the scrap gained this run; the two record flags add the New
		// record! tag to depth and scrap.
		Assert.Equal(new[] { "[8FB2FF]12 " + r, "5 ", "[FFBC70]220 " + r, "[8FB2FF]48m²", "Reward for reaching depth 12:", "[B5FFC5]7[-]" },
			new[] { d.distanceLabel.text, d.cloneLevelLabel.text, d.scrapLabel.text, d.exploredLabel.text, d.distanceRewardLabel.text, d.rewardAmountLabel.text });
		Assert.Equal((7, 12, 7, true), (scene.hero.Crystal, PlayerPrefs.GetInt("LastDistanceAchieved"), PlayerPrefs.GetInt("crystals"), PlayerPrefs.HasKey(DataLogManager.SaveFileName)));
		Play.Frames(10);
		Assert.InRange(d.obitLabel.text.Length, 1, 20);
		Assert.StartsWith(d.obitLabel.text, Obit);
		Assert.False(d.recordParent.activeSelf);
		Play.Seconds(4);
		Assert.Equal(Obit, d.obitLabel.text);
		Assert.True(d.recordParent.activeSelf && d.continueButton.activeSelf);
		d.gameObject.SendMessage("EndLevel");
		Assert.Equal("hubloadscreen", Application.loadedLevelName);
	}

	[Fact]
	public void MissionFewerStatusesBackgroundClick() {
		var d = Panel(MissionType.Mission, 3);
		Play.Seconds(4);
		Assert.Equal("Here lies Clone, who w3_phrase_male.", d.obitLabel.text);
		Assert.False(d.rewardPanel.activeSelf || d.distanceRewardLabel.gameObject.activeSelf || d.rewardAmountLabel.gameObject.activeSelf);
		Assert.Equal(0, scene.hero.Crystal);
		d = Panel(MissionType.Survival, 2, 1);
		Play.Frames(5);
		// Clicking the background after 5 frames completes the text at once and shows the buttons.
		d.gameObject.SendMessage("BackgroundClicked");
		Assert.Equal("Here lies Clone, w1_adj_male, who w2_phrase_male.", d.obitLabel.text);
		Assert.True(d.recordParent.activeSelf && d.continueButton.activeSelf);
	}

	[Fact]
	public void GlowReplays3sAfterEnd() {
		Transform g = Panel(MissionType.Survival, 1).transform.Find("BottomRightAnchor/RewardWindow/GlowParent");
		string s = "";
		foreach (float t in new[] { 1.05f, 2.9f, .2f, 1f, 3.1f }) {
			Play.Seconds(t);
			// Records scale and alpha times ten, truncated, after each step; the steps end at
			// 1.05, 3.95, 4.15, 5.15 and 8.25 s. So 11,1 means scale 1.1 and alpha 0.1: a glow
			// playing again after holding at 2 and 1.
			s += (int)(g.localScale.x * 10) + "," + (int)(g.GetComponentInChildren<UISprite>().alpha * 10) + ";";
		}
		Assert.Equal("20,10;20,10;11,1;20,10;12,2;", s);
	}

	[Fact]
	public void ShareTakesShotOnce() => ScreenshotTests.Home(_ => {
		var d = Panel(MissionType.Survival, 3, 2, 1);
		Play.Frames(20);
		d.gameObject.SendMessage("OnShareClick");
		d.gameObject.SendMessage("OnShareClick");
		Assert.Equal(1f, d.screenshotFlash.alpha);
		Assert.False(d.screenshotButton.collider.enabled);
		string o = d.obitLabel.text;
		Play.Seconds(.5f);
		// A single log line proves the second click took no second shot.
		Assert.Single(Debug.messages.FindAll(m => m == "Taking screenshot"));
		Assert.Equal(o, Twitter.instance.sharedText);
		Assert.Equal("SettingsCheck", d.twitterSprite.spriteName);
		Assert.False(d.twitterBackground.enabled);
	});

	static DeathPanelManager Panel(MissionType m, params int[] weights) {
		scene = Play.Scene();
		scene.sceneLoader.missionInfo.missionType = m;
		HeroInstance h = scene.hero;
		h.levelDepth = 12; h.level = 5; h.scrap = 340; h.startRunScrap = 120; h.totalTiles = 48; h.crystalReward = 7;
		h.distanceHighScore = h.scrapHighScore = true;
		h.classData.gender = "male";
		foreach (int w in weights)
			h.statusList.Add(new StatusInstance { statusData = new Status { name = "w" + w, obitWeight = w, obitAdjective = w == 2 ? "" : "x" } });
		var d = Play.Add<DeathPanelManager>("Death");
		GameObject p = d.gameObject;
		foreach (var f in typeof(DeathPanelManager).GetFields())
			if (f.FieldType == typeof(GameObject)) f.SetValue(d, Play.Child(f.Name, p));
			else if (f.FieldType.IsSubclassOf(typeof(UIWidget))) f.SetValue(d, Play.Child(f.Name, p).AddComponent(f.FieldType));
		// Replaces the RewardWindow child made by reflection with one nested under
		// BottomRightAnchor, the path the glow test looks up.
		d.rewardPanel = Play.Child("RewardWindow", Play.Child("BottomRightAnchor", p));
		var ts = Play.Add<TweenScale>("GlowParent", d.rewardPanel);
		ts.to = 2 * Vector3.one; ts.eventReceiver = p; ts.callWhenFinished = "OnStop";
		Play.Add<UISprite>("GlowSprite", ts.gameObject).gameObject.AddComponent<TweenAlpha>().from = 0;
		d.screenshotButton.AddComponent<Collider>();
		d.screenshotFlash.gameObject.AddComponent<TweenAlpha>().to = 0;
		d.continueButton.SetActive(false);
		d.recordParent.SetActive(false);
		d.SetupDeathPanel();
		return d;
	}
}
