using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Steamworks;

public class MapObjectTests {
	const string Exit = "Leave this level through the teleporter?";
	HubScene s; HeroInstance h; TeleportLogic t; TileInstance tile; MapInstance map; Rec ui; UILabel lb; GameObject end; CustomLineRenderer l;

	[Fact]
	public void ExitTeleportAsksThenLoadsLevelAndCounts() {
		Tele(false);
		Go();
		Asked(Exit);
		Click("OnNoClick");
		Assert.False(On || Lock);
		Go();
		Click("OnYesClick");
		Assert.True(On && Lock && PlayerPrefs.HasKey("gamePlaySave"));
		Play.Seconds(1.1f);
		Assert.Equal("L2", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("teleportCounter"));
		Assert.Equal(1, SteamUserStats.stats["teleporters_used"]);
		Assert.False(SteamUserStats.achievements.ContainsKey("achv_teleport_20"));
		PlayerPrefs.SetInt("teleportCounter", 19);
		Go();
		Click("OnYesClick");
		Assert.True(SteamUserStats.achievements.ContainsKey("achv_teleport_20"));
	}

	[Fact]
	public void HubTeleportOffThenAsksForGear() {
		Tele(true, 0);
		Assert.Equal("Interactable_TeleporterOff", t.GetComponent<tk2dSprite>().CurrentSprite.name);
		Equip();
		Go();
		Assert.False(t.IsActive || On || W.activeSelf);
		PlayerPrefs.SetInt("HUBFinished", 1);
		h.weapon = new ItemInstance();
		Go();
		Asked("You have no weapon or armor");
		Click("OnYesClick");
		Assert.True(On && ui.n == 1);
	}

	[Fact]
	public void HubTeleportGoesToMissionSelector() {
		Tele(true);
		Equip();
		Go();
		Assert.True(On && ui.n == 1);
		Play.Seconds(1.2f);
		Assert.Equal("", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialMessageHoldsTeleportUntilClosed() {
		Tele(true);
		Equip();
		var tm = Play.Add<TutorialManagerLogic>("Tutorial");
		tm.messageLabel = (tm.messageWindow = new GameObject("Msg")).AddComponent<UILabel>();
		Go();
		Play.Frames(3);
		Assert.StartsWith("This is a teleporter.", tm.messageLabel.text);
		Assert.False(On);
		tm.SendMessage("OnCloseClick");
		Play.Frames(1);
		Assert.True(On);
		Assert.Equal(1, PlayerPrefs.GetInt("finishedTutorialMap"));
	}

	[Fact]
	public void FinalTeleporterHiddenUntilEventThenCredits() {
		Tele(false, 1, true);
		var g = t.gameObject;
		Assert.False(g.activeSelf);
		t.ActivateByEvent();
		Assert.True(g.activeSelf);
		PlayerPrefs.SetInt("gamePlaySave", 4);
		Go();
		Click("OnYesClick");
		Play.Seconds(1.1f);
		Assert.Equal("creditsScreen", Application.loadedLevelName);
		Assert.Equal("110", "" + PlayerPrefs.GetInt("FinishedGame") + PlayerPrefs.GetInt("JustFinishedGame") + PlayerPrefs.GetInt("gamePlaySave"));
	}

	[Fact]
	public void SpawnerOpensLevelUpForHeroOnly() {
		s = Play.Scene();
		var sp = Play.Add<TrainingSpawner>("Spawner");
		Play.Frames(1);
		Assert.True(!sp);
		PlayerPrefs.SetInt("HUBFinished", 1);
		sp = Play.Add<TrainingSpawner>("Spawner");
		var off = Panel();
		off.gameObject.SetActive(false);
		sp.OnInteract(s.hero.gameObject);
		var on = Panel();
		Play.Frames(1);
		sp.OnInteract(new GameObject("Enemy"));
		Assert.False(on.window.activeSelf);
		sp.OnInteract(s.hero.gameObject);
		Assert.True(on.window.activeSelf && !off.window.activeSelf);
	}

	[Fact]
	public void QuestionAnswersAndUnlocks() {
		s = Play.Scene();
		var r = Play.Add<Rec>("Src");
		var dp = s.dailyRewardPanel.gameObject;
		foreach (string c in new[] { "OnYesClick", "OnYesClick", "OnNoClick", "OnCloseButtonClick" }) {
			bool keep = r.a.Count > 0;
			dp.SetActive(true);
			s.uiRootManager.ShowQuestion(r.gameObject, "Ans", "question_exitlevel", keep);
			Asked(Exit);
			Assert.False(dp.activeSelf);
			r.gameObject.SetActive(false);
			Click(c);
			Assert.True(r.gameObject.activeSelf && !W.activeSelf);
			Assert.Equal(keep && c == "OnYesClick", Lock);
		}
		Assert.Equal(new[] { true, true, false, false }, r.a);
		s.uiRootManager.ShowQuestion(null, "", "question_exitlevel");
		Click("OnYesClick");
		Assert.False(W.activeSelf || Lock);
	}

	[Fact]
	public void RadarPointsAtTeleporterAndPingsTwice() {
		var r = Radar();
		r.StartCoroutine(r.CalculateDirection());
		Play.Seconds(1.5f);
		Assert.Equal(1, Count("Play_ItemRadar"));
		Play.Seconds(1.5f);
		var dot = GameObject.Find("Dot(Clone)").transform;
		Is("(42.0, 0.0, -2.0)", dot.localPosition);
		Assert.Equal(2, Count("Play_ItemRadar"));
		Assert.Equal(2, Count("BoneAnimation Play"));
		tile.coordinates = C(20, 0);
		r.StartCoroutine(r.CalculateDirection());
		Is("(215.0, 0.0, -2.0)", dot.localPosition);
	}

	[Fact]
	public void RadarWithoutTeleporterShowsMessage() {
		var r = Radar(true);
		r.StartCoroutine(r.CalculateDirection());
		Assert.Equal("No teleporter on this level.", lb.text);
		Assert.Equal(0, Count("Play_ItemRadar"));
	}

	[Fact]
	public void PathLineDrawsStraightPath() {
		var p = Path();
		p.SetPath(new Stack<MapCoordinate>(new[] { C(0, 2), C(0, 1) }), C(0, 0));
		Assert.Equal(31, l.positions.Count);
		Is("(0.0, 26.7, -10.0) (0.0, 126.7, -10.0) (0.0, 200.0, -10.0) (0.0, 200.0, -20.0)", l.positions[0], l.positions[8], l.positions[16], end.transform.position);
		Assert.True(end.activeSelf && p.renderer.enabled && l.widths[30] == 75);
	}

	[Fact]
	public void PathLineCurvesFadesAndHides() {
		var p = Path();
		p.SetPath(new Stack<MapCoordinate>(new[] { C(1, 1), C(0, 1) }), C(0, 0));
		Is("(6.4, 85.6, -10.0) (8.7, 88.6, -10.0) (11.4, 91.3, -10.0) (14.4, 93.6, -10.0) (33.3, 100.0, -10.0)", l.positions.GetRange(8, 5).ToArray());
		p.SetPath(new Stack<MapCoordinate>(), C(0, 0));
		Assert.Equal(33, l.positions.Count);
		p.FadePath(C(1, 1), new Vector3(100, 100, -10));
		p.FadePath(C(5, 5), Vector3.zero);
		Assert.True(l.colors[18] == p.startColor && l.colors[19] == p.endColor);
		p.DeactivatePath();
		Assert.False(end.activeSelf || p.renderer.enabled);
	}

	[Fact]
	public void BubbleGrowsAboveTargetAndHides() {
		s = Play.Scene();
		s.hero.transform.position = new Vector3(100, 0, 0);
		var d = HubScene.Child<DialogueHandler>(s.uiRootManager.gameObject, "Bubble");
		var g = d.gameObject;
		g.AddComponent<UIPanel>();
		lb = HubScene.Child<UILabel>(g, "Text");
		lb.gameObject.AddComponent<UILocalize>();
		d.targetTransform = new GameObject("Npc").transform;
		d.targetTransform.position = new Vector3(300, 100, 0);
		g.SetActive(false);
		foreach (bool click in new[] { false, true }) {
			lb.text = "";
			d.ShowText("question_exitlevel");
			Assert.Equal(Exit, lb.text);
			Play.Frames(3);
			Assert.InRange(d.transform.localScale.y, 0.1f, 0.9f);
			Play.Seconds(0.1f);
			Is("(1.0, 1.0, 1.0) (200.0, 300.0, 0.0)", d.transform.localScale, d.transform.localPosition);
			Play.Seconds(click ? 0 : 2.8f);
			Assert.True(g.activeSelf);
			if (click) d.SendMessage("OnTextboxClick"); else Play.Seconds(0.4f);
			Assert.False(g.activeSelf);
		}
	}

	GameObject W => s.questionPanel.questionWindow;
	bool On => h.location == tile.coordinates;
	bool Lock => s.sceneLoader.TurnHandler.lockTurn;
	void Go() => t.OnInteract(h.gameObject);
	void Click(string m) => s.questionPanel.SendMessage(m);
	void Equip() => h.weapon.itemData = h.armor.itemData = new ItemData();
	static int Count(string m) => Debug.messages.FindAll(x => x.Contains(m)).Count;
	static void Is(string e, params Vector3[] v) => Assert.Equal(e, string.Join(" ", v));

	void Asked(string q) {
		Assert.True(W.activeSelf && Lock);
		Assert.StartsWith(q, s.questionPanel.questionLabel.text);
	}

	static MapCoordinate C(int x, int y) => new MapCoordinate(x, y);

	GameObject Map() {
		s = Play.Scene();
		GameObject m = HubScene.Tagged("Map", "Map");
		m.AddComponent<MapRenderer>();
		map = m.AddComponent<MapInstance>();
		return m;
	}

	// teleport to "L2" on tile (3,0), hero at (0,0)
	void Tele(bool hub, int hubDone = 1, bool final = false) {
		var m = Map();
		h = s.hero;
		s.sceneLoader.HUBMap = h.HUBMap = hub;
		h.location = C(0, 0);
		PlayerPrefs.SetInt("HUBFinished", hubDone);
		SteamUserStats.achievements.Clear();
		ui = s.uiRootManager.gameObject.AddComponent<Rec>();
		tile = HubScene.Child<TileInstance>(m, "Tile");
		tile.coordinates = C(3, 0);
		GameObject g = map.teleporter = new GameObject("Teleport");
		g.SetActive(false);
		g.transform.parent = tile.transform;
		g.AddComponent<PlaceableObjectInstance>().tile = tile;
		g.AddComponent<tk2dSprite>();
		t = g.AddComponent<TeleportLogic>();
		t.levelToLoad = "L2";
		t.isFinalTeleporter = final;
		g.SetActive(true);
		Play.Frames(1);
	}

	LevelUpPanelHandler Panel() {
		var p = Play.Add<LevelUpPanelHandler>("Level Up Panel");
		p.window = new GameObject("Window");
		p.window.SetActive(false);
		return p;
	}

	Radar Radar(bool none = false) {
		Tele(false);
		if (none) map.teleporter = null;
		lb = s.uiRootManager.messageLabel;
		var r = Play.Add<Radar>("Radar", new GameObject("Hud"));
		Host.MakeAsset(r.radarPrefab = new GameObject("Sweep"));
		Host.MakeAsset(r.radarDotPrefab = new GameObject("Dot"));
		r.radarDotPrefab.AddComponent<SmoothMoves.BoneAnimation>();
		Play.Frames(1);
		return r;
	}

	PathRenderer Path() {
		Map();
		var p = Play.Add<PathRenderer>("Path");
		var g = p.gameObject;
		l = g.AddComponent<CustomLineRenderer>();
		g.AddComponent<Renderer>().enabled = false;
		end = new GameObject("LineEndObject");
		end.transform.parent = p.transform;
		end.AddComponent<Renderer>();
		end.SetActive(false);
		p.Init();
		return p;
	}

	public class Rec : MonoBehaviour {
		public int n;
		public List<bool> a = new List<bool>();
		void ShowMissionSelector() => n++;
		void Ans(bool b) => a.Add(b);
	}
}
