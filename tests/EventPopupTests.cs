using UnityEngine;
using Xunit;

public class EventPopupTests {
	static EventWindowsHandler w;
	static EventHandler eh;
	static HeroInstance h;

	[Fact]
	public void Question() {
		Open(0, 0);
		Assert.True(w.questionObject.activeInHierarchy);
		Assert.Equal("cave_name|cave_start|cave_0_verb|cave_1_verb", w.questionTitle.text + "|" + w.questionText.text + "|" + w.option1Label.text + "|" + w.option2Label.text);
	}

	[Theory]
	[InlineData(0, 0, "StatusStrengthIcon", 6, "Success!")]
	[InlineData(1, 99, "StatusWitsIcon", 5, "Failed!")]
	[InlineData(2, 0, "StatusFateIcon", 8, "Success!")]
	public void StatCheck(int stat, int diff, string icon, int total, string desc) {
		Open((EventOptionCheckStat)stat, diff);
		w.SendMessage("Option1");
		Assert.Equal(EventState.Testing, eh.State);
		Assert.Equal(icon, w.skillIcon.spriteName);
		Assert.Equal(total.ToString(), w.skillLabel.text);
		Play.Seconds(1.8f);
		foreach (UILabel l in w.fateLabels) {
			Assert.True(l.gameObject.activeSelf);
			Assert.InRange(int.Parse(l.text), 0, 3);
		}
		Assert.Equal(eh.fateModifier.ToString(), w.fateLabels[0].text);
		Assert.Equal("", w.totalDescLabel.text);
		Play.Seconds(0.9f);
		Assert.Equal((total + eh.fateModifier).ToString(), w.totalLabel.text);
		Assert.Equal(desc, w.totalDescLabel.text);
		Assert.Equal(1f, w.totalLabel.alpha);
	}

	[Theory]
	[InlineData(1, 0, "cave_0_success", "Medkit|-1 Strength|+2 Wits|+1 Fate|", -80, "2 4 5 1")]
	[InlineData(2, 99, "cave_1_failure", "-1 Fate|", 0, "3 2 3 0")]
	public void Results(int opt, int diff, string key, string slots, int x, string stats) {
		Run(opt, diff);
		Assert.Equal(0f, w.skillIcon.alpha);
		w.SendMessage("TestButtonClicked");
		Assert.False(w.testObject.activeSelf || w.fateLabels[0].gameObject.activeSelf);
		Assert.Equal(new Vector3(-60, 0, 0), w.skillObject.transform.localPosition);
		Assert.Equal(new Vector3(60, 0, 0), w.fateObject.transform.localPosition);
		Assert.Equal(1f, w.skillIcon.alpha * w.skillLabel.alpha * w.plusLabel.alpha * w.fateIcon.alpha);
		Assert.Equal(0f, w.totalLabel.alpha + w.totalDescLabel.alpha);
		Assert.Equal(diff == 0 ? EventState.Success : EventState.Failure, eh.State);
		Assert.Equal(stats, h.strength + " " + h.wits + " " + h.fate + " " + h.inventory.Count);
		Assert.Equal(key, w.resultsDescription.text);
		string s = "";
		foreach (UIInventoryItem r in w.rewardObjects)
			if (r.gameObject.activeSelf) s += (r.itemStack != null ? r.sprite.CurrentSprite.name : r.transform.FindChild("statLabel").GetComponent<UILabel>().text) + "|";
		Assert.Equal(slots, s);
		Assert.Equal(new Vector3(x, 40, 0), w.rewardObjects[0].transform.localPosition);
	}

	[Fact]
	public void NextDuringRollStopsAnimations() {
		Open(0, 0);
		w.SendMessage("Option1");
		Play.Frames(3);
		w.SendMessage("TestButtonClicked");
		Play.Seconds(2.5f);
		Assert.False(w.skillObject.activeSelf || w.fateObject.activeSelf);
		Assert.Equal(new Vector3(-60, 0, 0), w.skillObject.transform.localPosition);
	}

	[Fact]
	public void Close() {
		Run(1, 0);
		w.SendMessage("TestButtonClicked");
		w.SendMessage("ResultButtonClicked");
		foreach (UIInventoryItem r in w.rewardObjects) {
			Assert.False(r.gameObject.activeSelf);
			foreach (Transform t in r.transform) Assert.False(t.gameObject.activeSelf);
		}
		Assert.False(w.resultsObject.activeSelf || w.windowsContainer.activeSelf || w.itemInfoWindow.gameObject.activeSelf);
		Assert.Equal(EventState.GotAcknowledgement, eh.State);
		Assert.Null(eh.currentEvent);
	}

	[Fact]
	public void ItemInfo() {
		Run(1, 0);
		w.SendMessage("TestButtonClicked");
		UIInventoryItem r = w.rewardObjects[0];
		ItemInfoWindowHandler i = w.itemInfoWindow;
		r.SendMessage("OnHover", true);
		Assert.True(i.gameObject.activeInHierarchy);
		Assert.Equal("Med Kit", i.nameLabel.text);
		i.SendMessage("OnHover", true);
		r.SendMessage("OnHover", false);
		Play.Frames(1);
		Assert.True(i.gameObject.activeSelf);
		i.SendMessage("OnHover", false);
		Play.Frames(1);
		Assert.False(i.gameObject.activeSelf);
		Assert.Equal(0.6f, r.background.alpha);
		w.rewardObjects[1].SendMessage("OnHover", true);
		Assert.True(i.gameObject.activeSelf);
		Assert.Equal("", i.nameLabel.text);
	}

	static void Run(int opt, int diff) {
		Open(0, diff);
		w.SendMessage("Option" + opt);
		Play.Seconds(2.7f);
	}

	static void Open(EventOptionCheckStat stat, int diff) {
		HubScene sc = Play.Scene();
		h = sc.hero;
		h.strength = 3; h.tempStrength = 1; h.wits = 2; h.tempWits = 2; h.fate = 4; h.tempFate = 3;
		h.weapon.itemData = new ItemData { strBonus = 2, fateBonus = 1 };
		h.armor.itemData = new ItemData { witsBonus = 1 };
		w = Play.Add<EventWindowsHandler>("Popup", sc.uiRootManager.gameObject);
		GameObject c = w.windowsContainer = O(w.gameObject, "Windows");
		w.bg = O(c, "Bg");
		GameObject q = w.questionObject = O(c, "Question");
		w.questionTitle = L(q, true); w.questionText = L(q, true); w.option1Label = L(q, true); w.option2Label = L(q, true);
		GameObject t = w.testObject = O(c, "Test");
		w.testTitle = L(t); w.plusLabel = L(t); w.totalLabel = L(t); w.totalDescLabel = L(t);
		w.skillObject = O(t, "Skill");
		w.skillObject.transform.localPosition = new Vector3(-60, 0, 0);
		w.skillIcon = Play.Add<UISprite>("Icon", w.skillObject);
		w.skillLabel = L(w.skillObject);
		w.fateObject = O(t, "Fate");
		w.fateObject.transform.localPosition = new Vector3(60, 0, 0);
		w.fateIcon = Play.Add<UISprite>("Icon", w.fateObject);
		w.fateLabels = new[] { L(w.fateObject), L(w.fateObject), L(w.fateObject) };
		GameObject res = w.resultsObject = O(c, "Results");
		w.resultsTitle = L(res, true); w.resultsDescription = L(res, true);
		w.rewardObjects = new UIInventoryItem[4];
		for (int n = 0; n < 4; n++) {
			UIInventoryItem r = w.rewardObjects[n] = Play.Add<UIInventoryItem>("Reward", res);
			r.sprite = Play.Add<tk2dSprite>("icon", r.gameObject);
			r.background = Play.Add<UISprite>("background", r.gameObject);
			Play.Add<UISprite>("statIcon", r.gameObject);
			L(r.gameObject, true).name = "statLabel";
			foreach (Transform p in r.transform) p.gameObject.SetActive(false);
			r.gameObject.SetActive(false);
		}
		foreach (GameObject g in new[] { c, t, res, w.skillObject, w.fateObject }) g.SetActive(false);
		foreach (UILabel l in w.fateLabels) l.gameObject.SetActive(false);
		GameObject info = new GameObject("Info");
		Host.MakeAsset(info);
		info.SetActive(false);
		info.AddComponent<ItemInfoWindowHandler>().nameLabel = L(info);
		w.itemInfoPrefab = info;
		Play.Frames(1);
		EventData e = new EventData { name = "cave" };
		e.option1.successResultEffects.AddRange(new EventOptionEffect[] {
			new ChangeInventoryEffect { itemsToAdd = { new ItemInstance { itemData = new ItemData { refID = "medkit", itemName = "Med Kit", spriteName = "Medkit" } } } },
			new ChangeStatsEffect { strengthChange = -1 }, new ChangeStatsEffect { witsChange = 2 }, new ChangeStatsEffect { fateChange = 1 } });
		e.option2.failureResultEffects.Add(new ChangeStatsEffect { fateChange = -1 });
		foreach (EventOption o in new[] { e.option1, e.option2 }) { o.statCheckType = stat; o.difficulty = diff; }
		eh = sc.sceneLoader.EventHandler;
		eh.StartEvent(e);
	}

	static GameObject O(GameObject p, string n) {
		GameObject g = new GameObject(n);
		g.transform.parent = p.transform;
		return g;
	}

	static UILabel L(GameObject p, bool loc = false) {
		UILabel l = Play.Add<UILabel>("Label", p);
		if (loc) l.gameObject.AddComponent<UILocalize>();
		return l;
	}
}
