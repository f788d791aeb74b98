/*
 * Drives UIFXHandler and the standalone effect components in a played scene and checks positions,
 * activity, emission and completion reports frame by frame. Fx builds one shared fixture held in
 * static fields: a handler under the UIRoot, an item handler with medkit and bomb entries, a slot
 * at (200,100,0), pooled particle effects, and one item-collect and one item-use effect, all
 * effect objects created inactive. Effects report completion by sending OnFXFinished to an Ear, so
 * tests count reports by reading its list. The tests from the melee impact onward build their own
 * objects instead of calling Fx.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FxTests {
	[Fact]
	public void ScrapFliesBobsDrainsAndReports() {
		Fx();
		fx.CollectScrap(); fx.CollectScrap();
		var o = fx.scrapCollectFX[0];
		var ps = o.GetComponent<ParticleSystem>();
		bool big = false;
		// Each pass advances one frame. x must step 10/3 per frame, so frame 60 lands on the
		// slot's x of 200, while the offset of y from x/2 is the bob, whose bound shrinks from
		// about 40 to zero by frame 60.
		for (int i = 1; i < 60; i++) {
			// A third request arrives at frame 30 while both pooled objects are busy; the first
			// flight must keep its path, and the final count of two reports shows the extra
			// request added none.
			if (i == 30) fx.CollectScrap();
			Play.Frames(1);
			var p = o.transform.localPosition;
			float d = Mathf.Abs(p.y - p.x / 2);
			Assert.Equal(i * 10 / 3f, p.x, 1);
			Assert.True(d <= 40.1f - i / 1.5f);
			// Records that the bob was large on some frame, so a flight straight along y = x/2
			// would fail.
			big |= d > 10;
		}
		Assert.True(big);
		Play.Frames(3);
		// The slot sits at z 0, but the effect ends at the slot's x and y with z -20.
		Assert.InRange(Vector3.Distance(o.transform.localPosition, new Vector3(200, 100, -20)), 0, 1);
		Assert.True(o.activeSelf && fx.scrapCollectFX[1].activeSelf && ps.particleCount > 0);
		// On arrival emission is cut to zero while live particles remain; after 0.6 s the object
		// hides and emission is back at 35.
		Assert.Equal(0, ps.emissionRate);
		Play.Seconds(.6f);
		Assert.False(o.activeSelf);
		Assert.Equal(35, ps.emissionRate);
		Assert.Equal(2, ear.got.Count);
	}

	[Fact]
	public void GekkoStaggeredCrystalsInThrees() {
		Fx();
		// Two gekko effects and one crystal request; starts are staggered, so after 11 frames only
		// the first of each pool is on, the second joins at frame 12, and by frame 32 the crystal
		// pool has all three while gekko stays at two.
		fx.CollectGekkoFromGround(2); fx.CollectCrystal();
		Play.Frames(11);
		Assert.Equal("100100", ActiveFlags(fx.gekkoCollectFX) + ActiveFlags(fx.crystalCollectFX));
		Play.Frames(1);
		Assert.Equal("110110", ActiveFlags(fx.gekkoCollectFX) + ActiveFlags(fx.crystalCollectFX));
		Play.Frames(20);
		Assert.Equal("110111", ActiveFlags(fx.gekkoCollectFX) + ActiveFlags(fx.crystalCollectFX));
	}

	[Fact]
	public void LossFallsAndStatFxStartAtEditorPlaces() {
		Fx();
		var g = new[] { fx.strIncreaseFX, fx.witsIncreaseFX, fx.healthIncreaseFX };
		// Stat effects get positions before the calls, and the end of the test checks that the
		// calls leave them there.
		for (int i = 0; i < 3; i++) g[i].transform.localPosition = new Vector3(i, 50, 0);
		Play.Frames(1);
		fx.LoseScrap();
		// The loss effect starts at the slot and falls 1000 units over 61 frames to y -900, then
		// reports once.
		At(fx.scrapLossFX.transform, 200, 100, 0);
		Play.Frames(61);
		At(fx.scrapLossFX.transform, 200, -900, 0);
		Play.Seconds(.6f);
		Assert.False(fx.scrapLossFX.activeSelf);
		Assert.Single(ear.got);
		fx.StrIncrease(); fx.WitsIncrease(); fx.HealthIncrease();
		for (int i = 0; i < 3; i++) At(g[i].transform, i, 50, 0);
	}

	[Fact]
	public void ItemFliesToSlotAndReportsOnce() {
		Fx();
		var c = fx.itemCollectFX[0];
		var h = fx.itemHandler.GetComponent<Ear>().got;
		// Index 0 picks the medkit entry, whose sprite name the flying icon copies.
		fx.CollectItemFromScreenPos(ear.gameObject, 0, false, ear.gameObject);
		Assert.Equal("medkitIcon", c.sprite.CurrentSprite.name);
		Play.Frames(7);
		At(c, -30, 50, -200);
		// Restarting from the origin mid-flight: seven frames later one report of index 0 is in
		// and the object is still flying, and 14 more frames bring it to the slot, where it hides.
		c.StartFX(Vector3.zero);
		Play.Frames(7);
		Assert.Equal(new object[] { 0 }, ear.got);
		Assert.True(c.gameObject.activeSelf);
		Play.Frames(14);
		At(c, 200, 100, -200);
		Assert.False(c.gameObject.activeSelf);
		// Both index-0 flights reach ear and the item handler's Ear, while the world-position
		// flight of index 1 reports to the item handler only.
		fx.CollectItemFromWorldPos(1, false, Vector3.one);
		Play.Frames(14);
		Assert.Equal(new object[] { 0, 0 }, ear.got);
		Assert.Equal(new object[] { 0, 0, 1 }, h);
	}

	[Fact]
	public void StarburstShowsNameFirst() {
		Fx();
		var c = fx.itemCollectFX[0];
		// The starburst flag shows the new-item banner with the slot item's display name first;
		// nothing reports during the pause at (-414,0,-20), and index 0 is reported once the icon
		// reaches the slot.
		fx.CollectMetaItemFromScreenPos(ear.gameObject, true, "petIcon", ear.gameObject, fx.itemHandler.itemList[0].gameObject, "medkit");
		Assert.Equal(fx.itemHandler.itemList[0].itemStack.itemData.itemName, c.newItemLabel.text);
		Assert.True(c.newItemMessage.activeSelf);
		Play.Seconds(.6f);
		At(c, -414, 0, -20);
		Assert.Equal(1, c.newItemLabel.alpha);
		Assert.Equal(Color.white, c.GetComponentInChildren<SmoothMoves.BoneAnimation>().meshColor);
		Assert.Empty(ear.got);
		Play.Seconds(1.5f);
		At(c, 200, 100, -200);
		Assert.Equal(new object[] { 0 }, ear.got);
	}

	[Fact]
	public void UsedItemDropsFadingIn() {
		Fx();
		var u = fx.itemUseFX;
		// The bomb, index 1, starts 820 above its target (100,50,0) and 10 to the right, dropping
		// 600 units as alpha rises, so y = 870 - 600a; at a = 0.5 y is 570, and after 44 frames it
		// rests at y 270, hidden, having reported 1.
		fx.UseItem(1, new Vector3(100, 50, 0), Vector3.one, ear.gameObject);
		At(u, 110, 870, 0);
		Assert.Equal("bombIcon", u.sprite.CurrentSprite.name);
		Play.Frames(21);
		float a = u.sprite.color.a;
		Assert.InRange(a, .4f, .6f);
		Assert.Equal(870 - 600 * a, u.transform.localPosition.y, 1);
		Play.Frames(23);
		At(u, 110, 270, 0);
		Assert.False(u.gameObject.activeSelf);
		Assert.Equal(new object[] { 1 }, ear.got);
	}

	[Fact]
	public void MeleeImpactFacesAndExpires() {
		Play.Scene();
		var h = GameObject.FindGameObjectWithTag("Hero").AddComponent<HeroAnimationManager>();
		// Expected z rotation for each Facing value 0 to 3; each impact still exists after 29
		// frames and is destroyed by frame 31.
		int[] z = { 25, 155, 205, 335 };
		for (int i = 0; i < 4; i++) {
			h.facing = (Facing)i;
			var m = Play.Add<MeleeImpactFXHandler>("Impact");
			Play.Frames(29);
			Assert.Equal(z[i], m.transform.localRotation.eulerAngles.z);
			Assert.True(m);
			Play.Frames(2);
			Assert.False(m);
		}
	}

	[Fact]
	public void ThrowArcsLandsAndFreesTurn() {
		var s = Play.Scene();
		// Registered under the path the throw loads on landing, so its clone can be found by name.
		Resources.Register("FX/ThrowableImpact", new GameObject("Impact"));
		s.hero.turnHandler.lockTurn = true;
		var t = Play.Add<ThrowableFXHandler>("Bomb");
		var d = new Vector3(300, 0, 0);
		// At 0.3 s the arc's y is between 40 and 50; by 0.65 s the impact stands at the target,
		// the turn lock set above is released and the thrown object is destroyed.
		t.StartCoroutine(t.StartAnimation(d));
		Play.Seconds(.3f);
		Assert.InRange(t.transform.position.y, 40, 50);
		Play.Seconds(.35f);
		Assert.Equal(d, GameObject.Find("Impact(Clone)").transform.position);
		Assert.False(s.hero.turnHandler.lockTurn);
		Assert.False(t);
	}

	[Fact]
	public void HealthBarHidesSlidesAndHidesOnDeath() {
		Play.Scene();
		Play.Add<Camera>("Camera").gameObject.tag = "MainCamera";
		var b = Play.Add<EnemyHealthBar>("Bar");
		var e = b.enemy = Play.Add<EnemyInstance>("Enemy");
		var s = b.healthBar = Play.Add<UISlider>("Slider", b.gameObject);
		// At full health the slider is hidden. At 30 of 120 the target is 0.25; five frames in the
		// value is 0.625, halfway down from 1, and eight more frames reach 0.25.
		e.maxHealth = e.health = 120;
		Play.Frames(1);
		b.UpdateHealthBar();
		Assert.False(s.gameObject.activeSelf);
		e.health = 30;
		b.UpdateHealthBar();
		Play.Frames(5);
		Assert.Equal(.625f, s.sliderValue, 2);
		Play.Frames(8);
		Assert.Equal(.25f, s.sliderValue, 3);
		// At zero health the bar stays up for 11 frames and is gone by frame 13.
		e.health = 0;
		b.UpdateHealthBar();
		Play.Frames(11);
		Assert.True(b.gameObject.activeSelf);
		Play.Frames(2);
		Assert.False(b.gameObject.activeSelf);
	}

	[Fact]
	public void SpriteFadesByMode() {
		Play.Scene();
		var s = new tk2dSprite[3];
		for (int i = 0; i < 3; i++) {
			s[i] = Play.Add<tk2dSprite>("S");
			var a = s[i].gameObject.AddComponent<tk2DSpriteAlphaTween>();
			// Three modes on a 0.5 s tween: index 0 plays there and back once, index 1 plays once,
			// index 2 loops. All are at alpha 0.5 halfway, the play-once sprite is destroyed by
			// frame 40, the ping-pong one by frame 70, and the looping one survives.
			a.duration = .5f; a.pingPongOnce = i == 0; a.playOnce = i == 1;
		}
		Play.Frames(15);
		foreach (var x in s) Assert.Equal(.5f, x.color.a, 2);
		Play.Frames(25);
		Assert.False(s[1]);
		Assert.InRange(s[0].color.a, .6f, .8f);
		Assert.InRange(s[2].color.a, .2f, .4f);
		Play.Frames(30);
		Assert.False(s[0]);
		Assert.True(s[2]);
	}

	[Fact]
	public void DestroyFreesMaterialAndTexture() {
		Play.Scene();
		var s = Play.Add<tk2dSprite>("S");
		var u = s.gameObject.AddComponent<UITexture>();
		s.gameObject.AddComponent<Deletetk2dMaterial>();
		var m = s.renderer.material;
		var t = new Texture2D(2, 2);
		u.material = new Material { mainTexture = t };
		// Destroying the object must free both the sprite renderer's material and the texture of
		// the UITexture's material.
		Object.Destroy(s.gameObject);
		Play.Frames(1);
		Assert.False(m || t);
	}

	/// <summary>
	/// Collects every OnFXFinished argument sent to its object, in arrival order.
	/// </summary>
	public class Ear : MonoBehaviour {
		public List<object> got = new List<object>();
		void OnFXFinished(object i) { got.Add(i); }
	}

	static UIFXHandler fx;
	static Ear ear;
	static GameObject ui, dest;

	/// <summary>
	/// Compares formatted strings, so the match is only as precise as the rounding of
	/// Vector3.ToString.
	/// </summary>
	static void At(Component c, float x, float y, float z) {
		Assert.Equal(new Vector3(x, y, z).ToString(), c.transform.localPosition.ToString());
	}

	static string ActiveFlags(GameObject[] a) {
		string s = "";
		foreach (var o in a) s += o.activeSelf ? 1 : 0;
		return s;
	}

	/// <summary>
	/// The object is deactivated before the component is added, so the component's Awake and
	/// OnEnable wait until the effect turns it on.
	/// </summary>
	static T Hidden<T>() where T : Component {
		var o = Play.Child(typeof(T).Name, ui);
		o.SetActive(false);
		return o.AddComponent<T>();
	}

	static GameObject ParticleFx<T>() where T : Component {
		var t = Hidden<T>();
		// dynamic sets the same-named fields on ScrapFXLogic and ScrapLossFXLogic without a shared
		// type; every particle effect flies to dest, reports to ear and lasts 1 s.
		dynamic s = t;
		s.particleSystem = t.gameObject.AddComponent<ParticleSystem>();
		s.destinationObject = dest; s.listener = ear.gameObject; s.duration = 1f;
		return t.gameObject;
	}

	static GameObject[] ScrapFxPool(int n) {
		var a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = ParticleFx<ScrapFXLogic>();
		return a;
	}

	static void Fx() {
		Play.Scene();
		ui = GameObject.FindGameObjectWithTag("UIRoot");
		ear = Play.Add<Ear>("Ear");
		fx = Play.Add<UIFXHandler>("UIFXHandler", ui);
		var h = fx.itemHandler = Play.Add<UIItemHandler>("Items", ui);
		h.gameObject.AddComponent<Ear>();
		foreach (var n in new[] { "medkit", "bomb" }) {
			var i = Play.Add<UIInventoryItem>(n, h.gameObject);
			i.sprite = Play.Add<tk2dSprite>("icon", i.gameObject);
			var d = new ItemData { refID = n, spriteName = n + "Icon" };
			d.Init();
			i.UpdateItem(new ItemInstance { itemData = d });
			h.itemList.Add(i);
		}
		// dest is the medkit entry. Items keep their list order, so index 0 is medkit and index 1
		// is bomb.
		dest = h.itemList[0].gameObject;
		dest.transform.localPosition = new Vector3(200, 100, 0);
		fx.scrapCollectFX = ScrapFxPool(2); fx.gekkoCollectFX = ScrapFxPool(3); fx.crystalCollectFX = ScrapFxPool(3);
		var g = ScrapFxPool(3);
		// The stat effects also come from the scrap pool builder.
		fx.strIncreaseFX = g[0]; fx.witsIncreaseFX = g[1]; fx.healthIncreaseFX = g[2];
		fx.scrapLossFX = ParticleFx<ScrapLossFXLogic>();
		var c = Hidden<ItemCollectFXLogic>();
		c.sprite = c.gameObject.AddComponent<tk2dSprite>();
		c.newItemMessage = new GameObject("Banner");
		c.newItemLabel = Play.Add<UILabel>("Label", c.newItemMessage);
		c.newItemBGLeft = Play.Add<UISprite>("L", c.newItemMessage);
		c.newItemBGRight = Play.Add<UISprite>("R", c.newItemMessage);
		c.newItemMessage.SetActive(false);
		c.starburstPrefab = new GameObject("Starburst");
		Host.MakeAsset(c.starburstPrefab);
		c.starburstPrefab.AddComponent<SmoothMoves.BoneAnimation>();
		fx.itemCollectFX = new[] { c };
		var u = fx.itemUseFX = Hidden<ItemUseFXLogic>();
		u.sprite = u.gameObject.AddComponent<tk2dSprite>();
	}
}
