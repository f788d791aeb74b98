/*
 * Checks small UI panels and toggles on a played scene: the gift panel, the rate prompt, rarity
 * stars, Gekko event visibility and timer, and a button tween that is held off briefly. Objects
 * that act when enabled are built inactive through Inactive, wired, and then activated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests {
	[Fact]
	public void GiftPanelShowsGiftAndOkHidesIt() {
		Play.Scene();
		GiftItemPanelManager g = Play.Add<GiftItemPanelManager>("Gift Panel");
		g.titleLabel = Play.Add<UILabel>("t", g.gameObject);
		g.descriptionLabel = Play.Add<UILabel>("d", g.gameObject);
		g.itemNameLabel = Play.Add<UILabel>("n", g.gameObject);
		g.sprite = Play.Add<tk2dSprite>("s", g.gameObject);
		g.SetInfo(new GiftInfo { title = "A gift", description = "For you", giftedItemRefID = "medkit" }, "Medkit");
		Assert.Equal("A gift", g.titleLabel.text);
		Assert.Equal("For you", g.descriptionLabel.text);
		// The name label gets the localization key made from the ref ID, and the sprite takes the
		// name passed as the second argument.
		Assert.Equal("medkit_name", g.itemNameLabel.text);
		Assert.Equal("Medkit", g.sprite.CurrentSprite.name);
		g.SendMessage("OnOKClicked");
		Assert.False(g.gameObject.activeSelf);
	}

	[Fact]
	public void RatePanelBothAnswersSaveRateUs3() {
		Play.Scene();
		foreach (string click in new[] { "OnOkClick", "OnNoThanksClick" }) {
			// Prefs are cleared on each pass, so each button alone must set RateUs3 to 1 and hide
			// the panel.
			PlayerPrefs.DeleteAll();
			GameObject go = Inactive("Rate Panel");
			RatePanelHandler r = go.AddComponent<RatePanelHandler>();
			r.label = Play.Add<UILabel>("l", go);
			go.SetActive(true);
			Assert.StartsWith("Enjoying the game?", r.label.text);
			go.SendMessage(click);
			Assert.Equal(1, PlayerPrefs.GetInt("RateUs3"));
			Assert.False(go.activeSelf);
		}
	}

	[Fact]
	public void RarityStarsLightTheFirstLevelStars() {
		SetRarityStars r = Play.Add<SetRarityStars>("Stars");
		r.stars = new List<UISprite>();
		for (int i = 0; i < 5; i++) r.stars.Add(Play.Add<UISprite>("star", r.gameObject));
		// Level 3 lights the first three stars at alpha 1 and dims the rest to 0.2; level 0 dims
		// all of them.
		r.SetRarityLevel(3);
		Assert.Equal(new[] { 1f, 1f, 1f, .2f, .2f }, r.stars.Select(x => x.alpha));
		r.SetRarityLevel(0);
		Assert.All(r.stars, x => Assert.Equal(.2f, x.alpha));
	}

	[Fact]
	public void GekkoEventShowsObjectsAndCountdown() {
		Play.Scene();
		SceneLoader.gekkoEventOn = "yes";
		GameObject on = Play.Add<DisableWhenNotGekkoEvent>("on").gameObject;
		// An end 2 days, 5 h and 30 min away reads 2d 5h, with the minutes dropped.
		SceneLoader.gekkoEventEndDate = System.DateTime.Now.AddDays(2).AddHours(5).AddMinutes(30);
		UILabel l = Play.Add<UILabel>("timer");
		l.gameObject.AddComponent<GekkoEventTimerCountdown>();
		Play.Frames(1);
		SceneLoader.gekkoEventOn = "no";
		// The object added while the flag was yes stays active after the flag changes, and the one
		// added afterwards is disabled.
		GameObject off = Play.Add<DisableWhenNotGekkoEvent>("off").gameObject;
		Play.Frames(1);
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Assert.Equal("2d 5h", l.text);
	}

	[Fact]
	public void ButtonTweenComesBackAfterASecond() {
		Play.Scene();
		GameObject go = Inactive("Button");
		UIButtonTween t = go.AddComponent<UIButtonTween>();
		go.AddComponent<DisableButtonTween>().buttonTween = t;
		foreach (bool up in new[] { false, true }) {
			go.SetActive(false);
			NewDataEntryBannerAnimation.justLeveledUpResearch = up;
			go.SetActive(true);
			// The tween is off for about 1 s after enabling and is on again by 1.1 s; its group is
			// 3 after a research level-up and 2 otherwise.
			Play.Seconds(0.9f);
			Assert.False(t.enabled);
			Play.Seconds(0.2f);
			Assert.True(t.enabled);
			Assert.Equal(up ? 3 : 2, t.tweenGroup);
		}
		// The flag is static and shared with other tests, so it is reset here.
		NewDataEntryBannerAnimation.justLeveledUpResearch = false;
		go.SendMessage("EnableReset");
		Assert.True(t.resetOnPlay);
		go.SendMessage("DisableReset");
		Assert.False(t.resetOnPlay);
	}

	static GameObject Inactive(string name) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}
}
