/*
 * Exercises the event popup end to end. Open builds a hero with fixed stats and gear, a popup
 * whose question, test and results windows are wired by hand, and a "cave" event with two options,
 * then starts it through the scene's event handler. Tests then send the popup's button messages
 * and advance time, checking the roll display, the results and reward slots, closing, and the item
 * info window. The static fields carry Open's objects into each test and depend on tests running
 * one after another, as the assembly attribute sets.
 */
using UnityEngine;
using Xunit;

public class EventPopupTests {
	static EventWindowsHandler popup;
	static EventHandler eventHandler;
	static HeroInstance hero;

	[Fact]
	public void Question() {
		Open(0, 0);
		Assert.True(popup.questionObject.activeInHierarchy);
		// The question labels are expected to show their localization keys, built from the event
		// name "cave" and the 0-based option index.
		Assert.Equal("cave_name|cave_start|cave_0_verb|cave_1_verb", popup.questionTitle.text + "|" + popup.questionText.text + "|" + popup.option1Label.text + "|" + popup.option2Label.text);
	}

	[Theory]
	[InlineData(0, 0, "StatusStrengthIcon", 6, "Success!")]
	[InlineData(1, 99, "StatusWitsIcon", 5, "Failed!")]
	[InlineData(2, 0, "StatusFateIcon", 8, "Success!")]
	public void StatCheck(int stat, int diff, string icon, int total, string desc) {
		// Totals add base, temporary and item bonus: strength 3+1+2 = 6, wits 2+2+1 = 5, fate
		// 4+3+1 = 8. Difficulty 99 makes the check fail.
		Open((EventOptionCheckStat)stat, diff);
		popup.SendMessage("Option1");
		Assert.Equal(EventState.Testing, eventHandler.State);
		Assert.Equal(icon, popup.skillIcon.spriteName);
		Assert.Equal(total.ToString(), popup.skillLabel.text);
		// At 1.8 s each fate label shows 0 to 3, the first equal to the rolled modifier; the total
		// and its description only appear 0.9 s later.
		Play.Seconds(1.8f);
		foreach (UILabel l in popup.fateLabels) {
			Assert.True(l.gameObject.activeSelf);
			Assert.InRange(int.Parse(l.text), 0, 3);
		}
		Assert.Equal(eventHandler.fateModifier.ToString(), popup.fateLabels[0].text);
		Assert.Equal("", popup.totalDescLabel.text);
		Play.Seconds(0.9f);
		Assert.Equal((total + eventHandler.fateModifier).ToString(), popup.totalLabel.text);
		Assert.Equal(desc, popup.totalDescLabel.text);
		Assert.Equal(1f, popup.totalLabel.alpha);
	}

	[Theory]
	[InlineData(1, 0, "cave_0_success", "Medkit|-1 Strength|+2 Wits|+1 Fate|", -80, "2 4 5 1")]
	[InlineData(2, 99, "cave_1_failure", "-1 Fate|", 0, "3 2 3 0")]
	public void Results(int opt, int diff, string key, string slots, int x, string stats) {
		// Option 1 succeeds at difficulty 0: strength 3-1 = 2, wits 2+2 = 4, fate 4+1 = 5, and one
		// item. Option 2 fails at 99, losing 1 fate. Four reward slots start at x = -80, one at x
		// = 0.
		Run(opt, diff);
		Assert.Equal(0f, popup.skillIcon.alpha);
		// Moving on resets the test window: both halves go back to ±60, their alphas to 1, and the
		// total is hidden for the next roll.
		popup.SendMessage("TestButtonClicked");
		Assert.False(popup.testObject.activeSelf || popup.fateLabels[0].gameObject.activeSelf);
		Assert.Equal(new Vector3(-60, 0, 0), popup.skillObject.transform.localPosition);
		Assert.Equal(new Vector3(60, 0, 0), popup.fateObject.transform.localPosition);
		Assert.Equal(1f, popup.skillIcon.alpha * popup.skillLabel.alpha * popup.plusLabel.alpha * popup.fateIcon.alpha);
		Assert.Equal(0f, popup.totalLabel.alpha + popup.totalDescLabel.alpha);
		Assert.Equal(diff == 0 ? EventState.Success : EventState.Failure, eventHandler.State);
		Assert.Equal(stats, hero.strength + " " + hero.wits + " " + hero.fate + " " + hero.inventory.Count);
		Assert.Equal(key, popup.resultsDescription.text);
		string s = "";
		foreach (UIInventoryItem r in popup.rewardObjects)
			if (r.gameObject.activeSelf) s += (r.itemStack != null ? r.sprite.CurrentSprite.name : r.transform.FindChild("statLabel").GetComponent<UILabel>().text) + "|";
		Assert.Equal(slots, s);
		Assert.Equal(new Vector3(x, 40, 0), popup.rewardObjects[0].transform.localPosition);
	}

	[Fact]
	public void NextDuringRollStopsAnimations() {
		Open(0, 0);
		popup.SendMessage("Option1");
		// Clicking next three frames into the roll must stop its animations and put the skill half
		// back in place.
		Play.Frames(3);
		popup.SendMessage("TestButtonClicked");
		Play.Seconds(2.5f);
		Assert.False(popup.skillObject.activeSelf || popup.fateObject.activeSelf);
		Assert.Equal(new Vector3(-60, 0, 0), popup.skillObject.transform.localPosition);
	}

	[Fact]
	public void Close() {
		Run(1, 0);
		popup.SendMessage("TestButtonClicked");
		popup.SendMessage("ResultButtonClicked");
		foreach (UIInventoryItem r in popup.rewardObjects) {
			Assert.False(r.gameObject.activeSelf);
			foreach (Transform t in r.transform) Assert.False(t.gameObject.activeSelf);
		}
		Assert.False(popup.resultsObject.activeSelf || popup.windowsContainer.activeSelf || popup.itemInfoWindow.gameObject.activeSelf);
		Assert.Equal(EventState.GotAcknowledgement, eventHandler.State);
		Assert.Null(eventHandler.currentEvent);
	}

	[Fact]
	public void ItemInfo() {
		Run(1, 0);
		popup.SendMessage("TestButtonClicked");
		UIInventoryItem r = popup.rewardObjects[0];
		ItemInfoWindowHandler i = popup.itemInfoWindow;
		r.SendMessage("OnHover", true);
		Assert.True(i.gameObject.activeInHierarchy);
		Assert.Equal("Med Kit", i.nameLabel.text);
		// Hovering the window before leaving the reward keeps it open after a frame; leaving the
		// window then hides it.
		i.SendMessage("OnHover", true);
		r.SendMessage("OnHover", false);
		Play.Frames(1);
		Assert.True(i.gameObject.activeSelf);
		i.SendMessage("OnHover", false);
		Play.Frames(1);
		Assert.False(i.gameObject.activeSelf);
		Assert.Equal(0.6f, r.background.alpha);
		// Slot 1 holds a stat and no item, so the window opens with an empty name.
		popup.rewardObjects[1].SendMessage("OnHover", true);
		Assert.True(i.gameObject.activeSelf);
		Assert.Equal("", i.nameLabel.text);
	}

	/// <summary>
	/// Always checks strength; 2.7 s covers the roll up to the total and its description.
	/// </summary>
	static void Run(int opt, int diff) {
		Open(0, diff);
		popup.SendMessage("Option" + opt);
		Play.Seconds(2.7f);
	}

	static void Open(EventOptionCheckStat stat, int diff) {
		HubScene sc = Play.Scene();
		hero = sc.hero;
		hero.strength = 3; hero.tempStrength = 1; hero.wits = 2; hero.tempWits = 2; hero.fate = 4; hero.tempFate = 3;
		hero.weapon.itemData = new ItemData { strBonus = 2, fateBonus = 1 };
		hero.armor.itemData = new ItemData { witsBonus = 1 };
		popup = Play.Add<EventWindowsHandler>("Popup", sc.uiRootManager.gameObject);
		// Builds the popup's windows by hand, each a child of the container, with the skill and
		// fate halves at x = -60 and 60, where the tests expect them back.
		GameObject c = popup.windowsContainer = Play.Child("Windows", popup.gameObject);
		popup.bg = Play.Child("Bg", c);
		GameObject q = popup.questionObject = Play.Child("Question", c);
		popup.questionTitle = Label(q, true); popup.questionText = Label(q, true); popup.option1Label = Label(q, true); popup.option2Label = Label(q, true);
		GameObject t = popup.testObject = Play.Child("Test", c);
		popup.testTitle = Label(t); popup.plusLabel = Label(t); popup.totalLabel = Label(t); popup.totalDescLabel = Label(t);
		popup.skillObject = Play.Child("Skill", t);
		popup.skillObject.transform.localPosition = new Vector3(-60, 0, 0);
		popup.skillIcon = Play.Add<UISprite>("Icon", popup.skillObject);
		popup.skillLabel = Label(popup.skillObject);
		popup.fateObject = Play.Child("Fate", t);
		popup.fateObject.transform.localPosition = new Vector3(60, 0, 0);
		popup.fateIcon = Play.Add<UISprite>("Icon", popup.fateObject);
		popup.fateLabels = new[] { Label(popup.fateObject), Label(popup.fateObject), Label(popup.fateObject) };
		GameObject res = popup.resultsObject = Play.Child("Results", c);
		popup.resultsTitle = Label(res, true); popup.resultsDescription = Label(res, true);
		popup.rewardObjects = new UIInventoryItem[4];
		for (int n = 0; n < 4; n++) {
			UIInventoryItem r = popup.rewardObjects[n] = Play.Add<UIInventoryItem>("Reward", res);
			r.sprite = Play.Add<tk2dSprite>("icon", r.gameObject);
			r.background = Play.Add<UISprite>("background", r.gameObject);
			Play.Add<UISprite>("statIcon", r.gameObject);
			Label(r.gameObject, true).name = "statLabel";
			foreach (Transform p in r.transform) p.gameObject.SetActive(false);
			r.gameObject.SetActive(false);
		}
		foreach (GameObject g in new[] { c, t, res, popup.skillObject, popup.fateObject }) g.SetActive(false);
		foreach (UILabel l in popup.fateLabels) l.gameObject.SetActive(false);
		GameObject info = new GameObject("Info");
		// The info window is an inactive asset used as the popup's prefab.
		Host.MakeAsset(info);
		info.SetActive(false);
		info.AddComponent<ItemInfoWindowHandler>().nameLabel = Label(info);
		popup.itemInfoPrefab = info;
		Play.Frames(1);
		EventData e = new EventData { name = "cave" };
		e.option1.successResultEffects.AddRange(new EventOptionEffect[] {
			new ChangeInventoryEffect { itemsToAdd = { new ItemInstance { itemData = new ItemData { refID = "medkit", itemName = "Med Kit", spriteName = "Medkit" } } } },
			new ChangeStatsEffect { strengthChange = -1 }, new ChangeStatsEffect { witsChange = 2 }, new ChangeStatsEffect { fateChange = 1 } });
		e.option2.failureResultEffects.Add(new ChangeStatsEffect { fateChange = -1 });
		// Both options share the check stat and difficulty, so a test's difficulty decides pass or
		// fail for either.
		foreach (EventOption o in new[] { e.option1, e.option2 }) { o.statCheckType = stat; o.difficulty = diff; }
		eventHandler = sc.sceneLoader.EventHandler;
		eventHandler.StartEvent(e);
	}

	static UILabel Label(GameObject parent, bool localized = false) {
		UILabel l = Play.Add<UILabel>("Label", parent);
		if (localized) l.gameObject.AddComponent<UILocalize>();
		return l;
	}
}
