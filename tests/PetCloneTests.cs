using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PetCloneTests {
	static PetClonePanelHandler P; static PetCloneCarouselHandler C;
	static HubScene H; static GameObject W; static UILabel[] L;

	[Fact]
	public void OpenBuildsClones() {
		S(0, false);
		Assert.False(W.activeSelf);
		Assert.Equal("2. P2 3. P3 4. P4 5. P5 6. P6 7. P7 8. P8 9. P9", J(C.clones.Select(c => c.name)));
		Assert.Equal("10 20 40 80 80 160 160 160", J(C.clones.Select(c => ((PetClone)c).petData.petCost)));
		Assert.Equal("AALLAAAA", St());
		W.SetActive(true);
		Assert.Equal("4 5 6 7 8 8 8 8", J(C.clones.Select(c => c.index)));
		var s = C.clones[1].cloneSprite;
		Assert.Equal("500 i3 0.5 RGBA(0.000, 0.000, 0.000, 0.900)", J(new object[] { s.transform.parent.localPosition.x, s.spriteName, s.transform.localScale.y, s.color }));
	}

	[Fact]
	public void ShowsCurrent() {
		S(10);
		Assert.Equal("p2_name 2 3 20 p2_desc 2-4 5 6 10 1/8 1 True False True f2", T());
		M("MoveRight", 1);
		Assert.Equal("p3_name 3 4 30 p3_desc 3-5 6 7 20 2/8 0.66 False False True f3", T());
		M("MoveRight", 1);
		Assert.Equal("????? ??? ??? ??? p4_unlock_hint ??? ??? ??? ??? 3/8 0.66 False True True ", T());
		var lo = Localization.instance; lo.currentLanguage = "French"; M("MoveRight", 1); lo.currentLanguage = "English";
		Assert.False(P.descriptionLabel.enabled);
	}

	[Fact]
	public void Buy() {
		S(10);
		Go();
		var got = H.hero.inventory.Single();
		Assert.Equal((It().itemData, 1, 0), (got.itemData, got.amount, It().amount));
		Assert.Equal(0, H.hero.Crystal);
		Assert.False(W.activeSelf);
	}

	[Fact]
	public void BuyIntoMeta() {
		S(30);
		H.hero.inventory.Add(new ItemInstance());
		var meta = H.metaGameData.metaInventory;
		It().itemData.canBeStacked = true;
		var h = Play.Add<UIFXHandler>("UIFXHandler");
		var fx = Play.Add<ItemCollectFXLogic>("FX", h.gameObject);
		h.itemCollectFX = new[] { fx };
		fx.sprite = fx.gameObject.AddComponent<tk2dSprite>();
		var m = fx.newItemMessage = new GameObject("Msg");
		fx.newItemLabel = Play.Add<UILabel>("Label", m);
		fx.newItemBGLeft = fx.newItemBGRight = m.AddComponent<UISprite>();
		m.transform.parent = fx.transform;
		(fx.starburstPrefab = A("Starburst")).AddComponent<SmoothMoves.BoneAnimation>();
		fx.gameObject.SetActive(false);
		var kit = N("Survival Kit Access", N("Tile", N("Map", null)));
		Go();
		Assert.Equal(20, H.hero.Crystal);
		Assert.False(W.activeSelf);
		Assert.Equal(new Vector3(30, 40, -20), fx.startPosition);
		Assert.Same(kit, fx.destinationObject);
		W.SetActive(true);
		Go();
		Assert.Equal((1, 2, 0), (meta.Count, meta[0].amount, It().amount));
		It().itemData.canBeStacked = false;
		W.SetActive(true);
		Go();
		Assert.Equal("1 2", J(meta.Select(m => m.amount)));
		Assert.Equal(0, H.hero.Crystal);
	}

	[Fact]
	public void BuyRefused() {
		S(9);
		Go();
		C.SendMessage("MoveRight");
		H.hero.Crystal = 99;
		Go();
		Assert.Empty(H.hero.inventory);
		Assert.Equal(99, H.hero.Crystal);
		Assert.True(W.activeSelf);
	}

	[Fact]
	public void Browse() {
		S(0);
		M("MoveLeft", 1);
		Assert.Equal("p2_name 1/8", Cur());
		M("MoveRight", 8);
		Assert.Equal("p9_name 8/8", Cur());
		Assert.Equal("0 0 0 0 1 2 3 4", J(C.clones.Select(c => c.index)));
		M("MoveLeft", 1);
		Assert.Equal("p8_name 7/8", Cur());
		DataLogManager.companionsList[3].status = DataLogEntry.DataEntryStatus.discovered;
		W.SetActive(false); W.SetActive(true);
		Assert.Equal("p2_name 1/8", Cur());
		Assert.Equal("AAALAAAA", St());
	}

	[Fact]
	public void UpdateState() {
		S(0);
		C.UpdateCloneState("zz");
		Assert.True(Play.Logged("Couldn't find a clone"));
		C.UpdateCloneState("p5");
		Assert.Equal("AALAAAAA", St());
	}

	static void S(int c, bool o = true) {
		H = Play.Scene();
		H.hero.Crystal = c;
		H.hero.maximumInventoryCapacity = 1;
		DataLogManager.companionsList.Clear();
		for (int k = 0; k < 10; k++) {
			var g = A("P" + k);
			var e = g.AddComponent<EnemyInstance>();
			e.refID = "p" + k; e.dataLogIconName = "i" + k; e.maxHealth = 10 * k;
			e.strength = e.minDamage = k; e.wits = k + 1; e.maxDamage = k + 2; e.defense = k + 3; e.baseDodge = k + 4;
			e.followerSpawnItem.itemData = new ItemData { refID = "f" + k, baseItemValue = k * k * 10 };
			var d = g.AddComponent<PetData>();
			d.isClonable = k > 0; d.refID = e.refID;
			g.AddComponent<EnemyAnimationManager>();
			Resources.Register("Enemies/Companions/P" + k, g);
			if (k != 1) DataLogManager.companionsList.Add(new DataLogEntry { refID = e.refID, status = (DataLogEntry.DataEntryStatus)(k == 3 ? 0 : k == 4 || k == 5 ? 2 : 1) });
		}
		var pc = A("PetClone").AddComponent<PetClone>();
		pc.cloneSprite = Play.Add<UISprite>("Sprite", pc.gameObject);
		W = new GameObject("Window");
		W.transform.parent = H.uiRootManager.transform;
		P = Play.Add<PetClonePanelHandler>("Panel", Play.Add<UIPanel>("Anchor", W).gameObject);
		var p = P.gameObject;
		Play.Add<UIWidget>("Origin", p).transform.localPosition = new Vector3(30, 40, 0);
		L = new UILabel[10];
		for (int i = 0; i < 10; i++) L[i] = Play.Add<UILabel>("L" + i, p);
		P.cloneTypeLabel = L[0]; P.cloneStrLabel = L[1]; P.cloneWitsLabel = L[2]; P.cloneHealthLabel = L[3];
		P.descriptionLabel = L[4]; P.damageLabel = L[5]; P.defenseLabel = L[6]; P.dodgeLabel = L[7];
		P.priceLabel = L[8]; P.indexLabel = L[9];
		P.criticalLabel = Play.Add<UILabel>("Crit", p);
		var it = P.inventoryItem = Play.Add<UIInventoryItem>("Item", p);
		it.sprite = Play.Add<tk2dSprite>("icon", it.gameObject);
		P.questionMarkSprite = Play.Add<UISprite>("Q", p);
		P.goButtonPanel = Play.Add<UIPanel>("Go", p);
		(P.goButton = P.goButtonPanel.gameObject).AddComponent<Collider>();
		P.cloneCarousel = C = Play.Add<PetCloneCarouselHandler>("Carousel", p);
		C.petPrefab = pc.gameObject; C.offset = 4; C.panelHandler = P;
		for (int i = 0; i < 9; i++) C.spots.Add(new CloneTweenData { position = new Vector3(100 * i, 0, 0), scale = Vector3.one, cloneColor = new Color(1, 1, 1, 1 - Mathf.Abs(i - 4) * .1f) });
		P.Initialize();
		if (o) W.SetActive(true);
	}

	static GameObject A(string n) {
		var g = new GameObject(n); Host.MakeAsset(g); return g;
	}

	static GameObject N(string n, GameObject p) {
		var g = (GameObject)Object.Instantiate(A(n));
		if (p) g.transform.parent = p.transform;
		return g;
	}

	static void M(string move, int n) {
		for (int i = 0; i < n; i++) { C.SendMessage(move); Play.Seconds(.3f); }
	}

	static void Go() => P.SendMessage("OnGoClicked");
	static ItemInstance It() => ((PetClone)C.clones[0]).petEnemyInstance.followerSpawnItem;
	static string St() => string.Concat(C.clones.Select(c => c.state.ToString()[0]));
	static string Cur() => L[0].text + " " + L[9].text;
	static string J<T>(IEnumerable<T> x) => string.Join(" ", x);
	static string T() => J(L.Select(l => l.text)) + " " + J(new object[] { P.goButtonPanel.alpha, P.goButton.collider.enabled, P.questionMarkSprite.enabled, P.descriptionLabel.enabled, P.inventoryItem.itemStack?.itemData.refID });
}
