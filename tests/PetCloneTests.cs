/*
 * Drives the pet clone panel and its carousel through a scene with ten companion prefabs, P0 to
 * P9, checking the clones listed, stats shown, prices, purchases and browsing. Open registers the
 * prefabs, fills the data log with every companion except P1 using set statuses, wires ten labels,
 * a go button and a nine-spot carousel, initializes the panel and shows the window. P0 is not
 * clonable and P1 has no log entry, so the carousel lists P2 to P9. Shown joins all labels with
 * the button and icon state, and States gives the first letter of each clone's state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PetCloneTests {
	static PetClonePanelHandler panel; static PetCloneCarouselHandler carousel;
	static HubScene scene; static GameObject window; static UILabel[] labels;

	[Fact]
	public void OpenBuildsClones() {
		Open(0, false);
		Assert.False(window.activeSelf);
		Assert.Equal("2. P2 3. P3 4. P4 5. P5 6. P6 7. P7 8. P8 9. P9", Join(carousel.clones.Select(c => c.name)));
		Assert.Equal("10 20 40 80 80 160 160 160", Join(carousel.clones.Select(c => ((PetClone)c).petData.petCost)));
		// P4 and P5, given status 2, are the clones in the L state; the rest read A.
		Assert.Equal("AALLAAAA", States());
		window.SetActive(true);
		// The current clone takes the offset 4, and each later clone takes the next index, capped
		// at 8, the last of nine spots.
		Assert.Equal("4 5 6 7 8 8 8 8", Join(carousel.clones.Select(c => c.index)));
		var s = carousel.clones[1].cloneSprite;
		// clones[1] stands at spot 5: x 500 and alpha 1 - |5 - 4| * 0.1 = 0.9.
		Assert.Equal("500 i3 0.5 RGBA(0.000, 0.000, 0.000, 0.900)", Join(new object[] { s.transform.parent.localPosition.x, s.spriteName, s.transform.localScale.y, s.color }));
	}

	[Fact]
	public void ShowsCurrent() {
		Open(10);
		// P2 reads str 2, wits 3, health 20, damage 2-4, defense 5, dodge 6 and price 10; 10
		// crystals afford it, so the button is opaque with its collider on. P3 costs 20, so the
		// button dims to 0.66 and its collider turns off.
		Assert.Equal("p2_name 2 3 20 p2_desc 2-4 5 6 10 1/8 1 True False True f2", Shown());
		Move("MoveRight", 1);
		Assert.Equal("p3_name 3 4 30 p3_desc 3-5 6 7 20 2/8 0.66 False False True f3", Shown());
		Move("MoveRight", 1);
		// P4, in state L, hides every value behind question marks and shows its unlock hint and
		// the question sprite.
		Assert.Equal("????? ??? ??? ??? p4_unlock_hint ??? ??? ??? ??? 3/8 0.66 False True True ", Shown());
		// In French the description label is off; the language is set back because Localization is
		// shared.
		var lo = Localization.instance; lo.currentLanguage = "French"; Move("MoveRight", 1); lo.currentLanguage = "English";
		Assert.False(panel.descriptionLabel.enabled);
	}

	[Fact]
	public void Buy() {
		Open(10);
		Go();
		var got = scene.hero.inventory.Single();
		// The purchase puts the follower item in the inventory with amount 1, leaves the
		// template's amount at 0, spends all 10 crystals and closes the window.
		Assert.Equal((SpawnItem().itemData, 1, 0), (got.itemData, got.amount, SpawnItem().amount));
		Assert.Equal(0, scene.hero.Crystal);
		Assert.False(window.activeSelf);
	}

	[Fact]
	public void BuyIntoMeta() {
		Open(30);
		// With capacity 1 already filled, purchases go to the meta inventory; the item flies from
		// the origin widget, (30,40,0) with z set to -20, toward the Survival Kit Access object.
		scene.hero.inventory.Add(new ItemInstance());
		var meta = scene.metaGameData.metaInventory;
		SpawnItem().itemData.canBeStacked = true;
		var h = Play.Add<UIFXHandler>("UIFXHandler");
		var fx = Play.Add<ItemCollectFXLogic>("FX", h.gameObject);
		h.itemCollectFX = new[] { fx };
		fx.sprite = fx.gameObject.AddComponent<tk2dSprite>();
		var m = fx.newItemMessage = new GameObject("Msg");
		fx.newItemLabel = Play.Add<UILabel>("Label", m);
		fx.newItemBGLeft = fx.newItemBGRight = m.AddComponent<UISprite>();
		m.transform.parent = fx.transform;
		(fx.starburstPrefab = Asset("Starburst")).AddComponent<SmoothMoves.BoneAnimation>();
		fx.gameObject.SetActive(false);
		var kit = Spawn("Survival Kit Access", Spawn("Tile", Spawn("Map", null)));
		Go();
		Assert.Equal(20, scene.hero.Crystal);
		Assert.False(window.activeSelf);
		Assert.Equal(new Vector3(30, 40, -20), fx.startPosition);
		Assert.Same(kit, fx.destinationObject);
		window.SetActive(true);
		Go();
		// A stackable item bought again stacks into one entry of amount 2; once it is not
		// stackable, a third purchase adds a new entry, and the 30 crystals are spent at 10 each.
		Assert.Equal((1, 2, 0), (meta.Count, meta[0].amount, SpawnItem().amount));
		SpawnItem().itemData.canBeStacked = false;
		window.SetActive(true);
		Go();
		Assert.Equal("1 2", Join(meta.Select(m => m.amount)));
		Assert.Equal(0, scene.hero.Crystal);
	}

	[Fact]
	public void BuyRefused() {
		Open(9);
		// 9 crystals cannot buy P2 at 10; after a move with no pause, even 99 crystals buy
		// nothing, and the window stays open.
		Go();
		carousel.SendMessage("MoveRight");
		scene.hero.Crystal = 99;
		Go();
		Assert.Empty(scene.hero.inventory);
		Assert.Equal(99, scene.hero.Crystal);
		Assert.True(window.activeSelf);
	}

	[Fact]
	public void Browse() {
		Open(0);
		// Browsing stops at both ends: moving left from 1/8 stays on P2, and eight moves right
		// stop at P9, 8/8, with indices shifted so the current clone holds spot 4.
		Move("MoveLeft", 1);
		Assert.Equal("p2_name 1/8", Current());
		Move("MoveRight", 8);
		Assert.Equal("p9_name 8/8", Current());
		Assert.Equal("0 0 0 0 1 2 3 4", Join(carousel.clones.Select(c => c.index)));
		Move("MoveLeft", 1);
		Assert.Equal("p8_name 7/8", Current());
		// Log entry 3 is P4, because P1 has no entry; reopening the window rebuilds the states and
		// returns to the first clone.
		DataLogManager.companionsList[3].status = DataLogEntry.DataEntryStatus.discovered;
		window.SetActive(false); window.SetActive(true);
		Assert.Equal("p2_name 1/8", Current());
		Assert.Equal("AAALAAAA", States());
	}

	[Fact]
	public void UpdateState() {
		Open(0);
		// An unknown ref ID only logs a message; p5 moves P5 out of state L.
		carousel.UpdateCloneState("zz");
		Assert.True(Play.Logged("Couldn't find a clone"));
		carousel.UpdateCloneState("p5");
		Assert.Equal("AALAAAAA", States());
	}

	static void Open(int crystals, bool show = true) {
		scene = Play.Scene();
		scene.hero.Crystal = crystals;
		scene.hero.maximumInventoryCapacity = 1;
		DataLogManager.companionsList.Clear();
		for (int k = 0; k < 10; k++) {
			var g = Asset("P" + k);
			var e = g.AddComponent<EnemyInstance>();
			e.refID = "p" + k; e.dataLogIconName = "i" + k; e.maxHealth = 10 * k;
			e.strength = e.minDamage = k; e.wits = k + 1; e.maxDamage = k + 2; e.defense = k + 3; e.baseDodge = k + 4;
			e.followerSpawnItem.itemData = new ItemData { refID = "f" + k, baseItemValue = k * k * 10 };
			var d = g.AddComponent<PetData>();
			d.isClonable = k > 0; d.refID = e.refID;
			g.AddComponent<EnemyAnimationManager>();
			Resources.Register("Enemies/Companions/P" + k, g);
			// P3 gets status 0, P4 and P5 get 2, and the rest get 1; P1 is left out of the log.
			if (k != 1) DataLogManager.companionsList.Add(new DataLogEntry { refID = e.refID, status = (DataLogEntry.DataEntryStatus)(k == 3 ? 0 : k == 4 || k == 5 ? 2 : 1) });
		}
		var pc = Asset("PetClone").AddComponent<PetClone>();
		pc.cloneSprite = Play.Add<UISprite>("Sprite", pc.gameObject);
		window = Play.Child("Window", scene.uiRootManager.gameObject);
		panel = Play.Add<PetClonePanelHandler>("Panel", Play.Add<UIPanel>("Anchor", window).gameObject);
		var p = panel.gameObject;
		Play.Add<UIWidget>("Origin", p).transform.localPosition = new Vector3(30, 40, 0);
		labels = new UILabel[10];
		for (int i = 0; i < 10; i++) labels[i] = Play.Add<UILabel>("L" + i, p);
		panel.cloneTypeLabel = labels[0]; panel.cloneStrLabel = labels[1]; panel.cloneWitsLabel = labels[2]; panel.cloneHealthLabel = labels[3];
		panel.descriptionLabel = labels[4]; panel.damageLabel = labels[5]; panel.defenseLabel = labels[6]; panel.dodgeLabel = labels[7];
		panel.priceLabel = labels[8]; panel.indexLabel = labels[9];
		panel.criticalLabel = Play.Add<UILabel>("Crit", p);
		var it = panel.inventoryItem = Play.Add<UIInventoryItem>("Item", p);
		it.sprite = Play.Add<tk2dSprite>("icon", it.gameObject);
		panel.questionMarkSprite = Play.Add<UISprite>("Q", p);
		panel.goButtonPanel = Play.Add<UIPanel>("Go", p);
		(panel.goButton = panel.goButtonPanel.gameObject).AddComponent<Collider>();
		panel.cloneCarousel = carousel = Play.Add<PetCloneCarouselHandler>("Carousel", p);
		carousel.petPrefab = pc.gameObject; carousel.offset = 4; carousel.panelHandler = panel;
		// Nine spots 100 apart on x, with alpha dropping by 0.1 for each step away from spot 4.
		for (int i = 0; i < 9; i++) carousel.spots.Add(new CloneTweenData { position = new Vector3(100 * i, 0, 0), scale = Vector3.one, cloneColor = new Color(1, 1, 1, 1 - Mathf.Abs(i - 4) * .1f) });
		panel.Initialize();
		if (show) window.SetActive(true);
	}

	static GameObject Asset(string name) {
		var g = new GameObject(name); Host.MakeAsset(g); return g;
	}

	static GameObject Spawn(string name, GameObject parent) {
		var g = (GameObject)Object.Instantiate(Asset(name));
		if (parent) g.transform.parent = parent.transform;
		return g;
	}

	static void Move(string move, int times) {
		// Pauses 0.3 s after each move; BuyRefused sends one move without this pause.
		for (int i = 0; i < times; i++) { carousel.SendMessage(move); Play.Seconds(.3f); }
	}

	static void Go() => panel.SendMessage("OnGoClicked");
	static ItemInstance SpawnItem() => ((PetClone)carousel.clones[0]).petEnemyInstance.followerSpawnItem;
	static string States() => string.Concat(carousel.clones.Select(c => c.state.ToString()[0]));
	static string Current() => labels[0].text + " " + labels[9].text;
	static string Join<T>(IEnumerable<T> x) => string.Join(" ", x);
	static string Shown() => Join(labels.Select(l => l.text)) + " " + Join(new object[] { panel.goButtonPanel.alpha, panel.goButton.collider.enabled, panel.questionMarkSprite.enabled, panel.descriptionLabel.enabled, panel.inventoryItem.itemStack?.itemData.refID });
}
