/*
 * Exercises teleporters, the training spawner, the question panel, the radar, the path line and
 * the dialogue bubble in a played hub scene, checking hero position, turn lock, saved prefs, Steam
 * stats and the loaded level. Tele builds a map whose teleporter, bound for L2, sits on tile
 * (3,0), and adds a Rec to the UI root to record messages sent there. HeroOnTile, Lock and
 * QuestionWindow read that state back, Go makes the hero interact with the teleporter, and Click
 * sends a button message to the question panel. Tests share instance fields, so each one runs its
 * setup first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Steamworks;

public class MapObjectTests {
	const string Exit = "Leave this level through the teleporter?";
	HubScene scene; HeroInstance hero; TeleportLogic teleport; TileInstance tile; MapInstance map; Rec ui; UILabel label; GameObject end; CustomLineRenderer line;

	[Fact]
	public void ExitTeleportAsksThenLoadsLevelAndCounts() {
		Tele(false);
		// An exit teleporter asks first with the turn locked; answering no leaves the hero at
		// (0,0) and unlocks the turn.
		Go();
		Asked(Exit);
		Click("OnNoClick");
		Assert.False(HeroOnTile || Lock);
		Go();
		Click("OnYesClick");
		// Yes moves the hero onto the tile, locks the turn and saves; 1.1 s later L2 loads, and
		// the counter and the stat are each 1.
		Assert.True(HeroOnTile && Lock && PlayerPrefs.HasKey("gamePlaySave"));
		Play.Seconds(1.1f);
		Assert.Equal("L2", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("teleportCounter"));
		Assert.Equal(1, SteamUserStats.stats["teleporters_used"]);
		Assert.False(SteamUserStats.achievements.ContainsKey("achv_teleport_20"));
		// With the counter preset to 19, the next use makes 20 and unlocks the achievement.
		PlayerPrefs.SetInt("teleportCounter", 19);
		Go();
		Click("OnYesClick");
		Assert.True(SteamUserStats.achievements.ContainsKey("achv_teleport_20"));
	}

	[Fact]
	public void HubTeleportOffThenAsksForGear() {
		// While the hub is unfinished, the teleporter shows its off sprite and ignores the hero.
		Tele(true, 0);
		Assert.Equal("Interactable_TeleporterOff", teleport.GetComponent<tk2dSprite>().CurrentSprite.name);
		Equip();
		Go();
		Assert.False(teleport.IsActive || HeroOnTile || QuestionWindow.activeSelf);
		PlayerPrefs.SetInt("HUBFinished", 1);
		// A weapon with no item data counts as missing gear, so the hero is asked; yes still
		// teleports and shows the mission selector once.
		hero.weapon = new ItemInstance();
		Go();
		Asked("You have no weapon or armor");
		Click("OnYesClick");
		Assert.True(HeroOnTile && ui.selectorShown == 1);
	}

	[Fact]
	public void HubTeleportGoesToMissionSelector() {
		Tele(true);
		Equip();
		Go();
		Assert.True(HeroOnTile && ui.selectorShown == 1);
		Play.Seconds(1.2f);
		// A hub teleport with gear only opens the selector, and no level loads.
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
		// The tutorial message holds the teleport until OnCloseClick, which moves the hero and
		// marks the tutorial as done.
		Assert.StartsWith("This is a teleporter.", tm.messageLabel.text);
		Assert.False(HeroOnTile);
		tm.SendMessage("OnCloseClick");
		Play.Frames(1);
		Assert.True(HeroOnTile);
		Assert.Equal(1, PlayerPrefs.GetInt("finishedTutorialMap"));
	}

	[Fact]
	public void FinalTeleporterHiddenUntilEventThenCredits() {
		Tele(false, 1, true);
		var g = teleport.gameObject;
		Assert.False(g.activeSelf);
		teleport.ActivateByEvent();
		Assert.True(g.activeSelf);
		// Finishing sets FinishedGame and JustFinishedGame to 1 and resets gamePlaySave from 4 to
		// 0, then loads the credits.
		PlayerPrefs.SetInt("gamePlaySave", 4);
		Go();
		Click("OnYesClick");
		Play.Seconds(1.1f);
		Assert.Equal("creditsScreen", Application.loadedLevelName);
		Assert.Equal("110", "" + PlayerPrefs.GetInt("FinishedGame") + PlayerPrefs.GetInt("JustFinishedGame") + PlayerPrefs.GetInt("gamePlaySave"));
	}

	[Fact]
	public void SpawnerOpensLevelUpForHeroOnly() {
		scene = Play.Scene();
		var sp = Play.Add<TrainingSpawner>("Spawner");
		Play.Frames(1);
		// Before the hub is finished, the spawner destroys itself within a frame.
		Assert.True(!sp);
		PlayerPrefs.SetInt("HUBFinished", 1);
		sp = Play.Add<TrainingSpawner>("Spawner");
		var off = Panel();
		off.gameObject.SetActive(false);
		sp.OnInteract(scene.hero.gameObject);
		var on = Panel();
		Play.Frames(1);
		sp.OnInteract(new GameObject("Enemy"));
		// A non-hero interaction opens nothing; the hero's opens only the active panel, not the
		// inactive one made first.
		Assert.False(on.window.activeSelf);
		sp.OnInteract(scene.hero.gameObject);
		Assert.True(on.window.activeSelf && !off.window.activeSelf);
	}

	[Fact]
	public void QuestionAnswersAndUnlocks() {
		scene = Play.Scene();
		var r = Play.Add<Rec>("Src");
		var dp = scene.dailyRewardPanel.gameObject;
		foreach (string c in new[] { "OnYesClick", "OnYesClick", "OnNoClick", "OnCloseButtonClick" }) {
			// keep is false only on the first pass, so only the later Yes answer leaves the turn
			// locked.
			bool keep = r.answers.Count > 0;
			dp.SetActive(true);
			scene.uiRootManager.ShowQuestion(r.gameObject, "Answer", "question_exitlevel", keep);
			Asked(Exit);
			Assert.False(dp.activeSelf);
			// The source is deactivated to check that the click turns it back on; the daily reward
			// panel must hide while the question shows.
			r.gameObject.SetActive(false);
			Click(c);
			Assert.True(r.gameObject.activeSelf && !QuestionWindow.activeSelf);
			Assert.Equal(keep && c == "OnYesClick", Lock);
		}
		// The close button counts as a no answer.
		Assert.Equal(new[] { true, true, false, false }, r.answers);
		// With no target, Yes only closes the window and leaves the turn unlocked.
		scene.uiRootManager.ShowQuestion(null, "", "question_exitlevel");
		Click("OnYesClick");
		Assert.False(QuestionWindow.activeSelf || Lock);
	}

	[Fact]
	public void RadarPointsAtTeleporterAndPingsTwice() {
		var r = Radar();
		r.StartCoroutine(r.CalculateDirection());
		Play.Seconds(1.5f);
		// One ping after 1.5 s and a second by 3 s, each with one dot animation play.
		Assert.Equal(1, Count("Play_ItemRadar"));
		Play.Seconds(1.5f);
		var dot = GameObject.Find("Dot(Clone)").transform;
		Is("(42.0, 0.0, -2.0)", dot.localPosition);
		Assert.Equal(2, Count("Play_ItemRadar"));
		Assert.Equal(2, Count("BoneAnimation Play"));
		// Moving the teleporter's tile to (20,0) and starting the coroutine again moves the dot to
		// x 215 before any frame passes.
		tile.coordinates = Coord(20, 0);
		r.StartCoroutine(r.CalculateDirection());
		Is("(215.0, 0.0, -2.0)", dot.localPosition);
	}

	[Fact]
	public void RadarWithoutTeleporterShowsMessage() {
		var r = Radar(true);
		r.StartCoroutine(r.CalculateDirection());
		// With no teleporter, the message shows and the radar never pings.
		Assert.Equal("No teleporter on this level.", label.text);
		Assert.Equal(0, Count("Play_ItemRadar"));
	}

	[Fact]
	public void PathLineDrawsStraightPath() {
		var p = Path();
		p.SetPath(new Stack<MapCoordinate>(new[] { Coord(0, 2), Coord(0, 1) }), Coord(0, 0));
		// Two steps from (0,0) to (0,2) give 31 points at z -10; samples 0, 8 and 16 climb toward
		// y 200, where the end marker sits at z -20, and the last width is 75.
		Assert.Equal(31, line.positions.Count);
		Is("(0.0, 26.7, -10.0) (0.0, 126.7, -10.0) (0.0, 200.0, -10.0) (0.0, 200.0, -20.0)", line.positions[0], line.positions[8], line.positions[16], end.transform.position);
		Assert.True(end.activeSelf && p.renderer.enabled && line.widths[30] == 75);
	}

	[Fact]
	public void PathLineCurvesFadesAndHides() {
		var p = Path();
		// A turn from (0,1) to (1,1) bends points 8 to 12 into a curve that ends at (33.3,100).
		p.SetPath(new Stack<MapCoordinate>(new[] { Coord(1, 1), Coord(0, 1) }), Coord(0, 0));
		Is("(6.4, 85.6, -10.0) (8.7, 88.6, -10.0) (11.4, 91.3, -10.0) (14.4, 93.6, -10.0) (33.3, 100.0, -10.0)", line.positions.GetRange(8, 5).ToArray());
		// An empty path keeps the previous 33 points.
		p.SetPath(new Stack<MapCoordinate>(), Coord(0, 0));
		Assert.Equal(33, line.positions.Count);
		p.FadePath(Coord(1, 1), new Vector3(100, 100, -10));
		p.FadePath(Coord(5, 5), Vector3.zero);
		// After the fades, colors 18 and 19 hold the start and end colors; DeactivatePath then
		// hides the end marker and the renderer.
		Assert.True(line.colors[18] == p.startColor && line.colors[19] == p.endColor);
		p.DeactivatePath();
		Assert.False(end.activeSelf || p.renderer.enabled);
	}

	[Fact]
	public void BubbleGrowsAboveTargetAndHides() {
		scene = Play.Scene();
		scene.hero.transform.position = new Vector3(100, 0, 0);
		var d = HubScene.Child<DialogueHandler>(scene.uiRootManager.gameObject, "Bubble");
		var g = d.gameObject;
		g.AddComponent<UIPanel>();
		label = HubScene.Child<UILabel>(g, "Text");
		label.gameObject.AddComponent<UILocalize>();
		d.targetTransform = new GameObject("Npc").transform;
		d.targetTransform.position = new Vector3(300, 100, 0);
		g.SetActive(false);
		foreach (bool click in new[] { false, true }) {
			label.text = "";
			d.ShowText("question_exitlevel");
			Assert.Equal(Exit, label.text);
			Play.Frames(3);
			// The bubble is between 0.1 and 0.9 scale after three frames, at full scale about 0.1
			// s later, and positioned at (200,300,0).
			Assert.InRange(d.transform.localScale.y, 0.1f, 0.9f);
			Play.Seconds(0.1f);
			Is("(1.0, 1.0, 1.0) (200.0, 300.0, 0.0)", d.transform.localScale, d.transform.localPosition);
			// The first pass waits for the timeout, about 3.2 s in all; the second closes at once
			// through OnTextboxClick.
			Play.Seconds(click ? 0 : 2.8f);
			Assert.True(g.activeSelf);
			if (click) d.SendMessage("OnTextboxClick"); else Play.Seconds(0.4f);
			Assert.False(g.activeSelf);
		}
	}

	GameObject QuestionWindow => scene.questionPanel.questionWindow;
	bool HeroOnTile => hero.location == tile.coordinates;
	bool Lock => scene.sceneLoader.TurnHandler.lockTurn;
	void Go() => teleport.OnInteract(hero.gameObject);
	void Click(string m) => scene.questionPanel.SendMessage(m);
	void Equip() => hero.weapon.itemData = hero.armor.itemData = new ItemData();
	/// <summary>
	/// Counts logged lines containing m, which is how radar pings and animation plays are detected.
	/// </summary>
	static int Count(string m) => Debug.messages.FindAll(x => x.Contains(m)).Count;
	static void Is(string e, params Vector3[] v) => Assert.Equal(e, string.Join(" ", v));

	void Asked(string q) {
		Assert.True(QuestionWindow.activeSelf && Lock);
		Assert.StartsWith(q, scene.questionPanel.questionLabel.text);
	}

	static MapCoordinate Coord(int x, int y) => new MapCoordinate(x, y);

	GameObject Map() {
		scene = Play.Scene();
		GameObject m = HubScene.Tagged("Map", "Map");
		m.AddComponent<MapRenderer>();
		map = m.AddComponent<MapInstance>();
		return m;
	}

	// teleport to "L2" on tile (3,0), hero at (0,0)
	void Tele(bool hub, int hubDone = 1, bool final = false) {
		var m = Map();
		hero = scene.hero;
		scene.sceneLoader.HUBMap = hero.HUBMap = hub;
		hero.location = Coord(0, 0);
		PlayerPrefs.SetInt("HUBFinished", hubDone);
		// Achievements are shared across tests, so they are cleared before each one.
		SteamUserStats.achievements.Clear();
		ui = scene.uiRootManager.gameObject.AddComponent<Rec>();
		tile = HubScene.Child<TileInstance>(m, "Tile");
		tile.coordinates = Coord(3, 0);
		GameObject g = map.teleporter = new GameObject("Teleport");
		// The teleporter stays inactive until its tile, sprite, parent and logic fields are set,
		// so it first runs with all of them in place.
		g.SetActive(false);
		g.transform.parent = tile.transform;
		g.AddComponent<PlaceableObjectInstance>().tile = tile;
		g.AddComponent<tk2dSprite>();
		teleport = g.AddComponent<TeleportLogic>();
		teleport.levelToLoad = "L2";
		teleport.isFinalTeleporter = final;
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
		// Clearing the map's teleporter reference gives the no-teleporter case.
		if (none) map.teleporter = null;
		label = scene.uiRootManager.messageLabel;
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
		line = g.AddComponent<CustomLineRenderer>();
		// The path renderer starts disabled, so the tests can check that SetPath turns it on.
		g.AddComponent<Renderer>().enabled = false;
		end = Play.Child("LineEndObject", p.gameObject);
		end.AddComponent<Renderer>();
		end.SetActive(false);
		p.Init();
		return p;
	}

	/// <summary>
	/// Records messages sent to the UI root or to a question source: mission-selector calls and
	/// answers, in order.
	/// </summary>
	public class Rec : MonoBehaviour {
		public int selectorShown;
		public List<bool> answers = new List<bool>();
		void ShowMissionSelector() => selectorShown++;
		void Answer(bool b) => answers.Add(b);
	}
}
