/*
 * Builds the hub scene in code and returns a HubScene holding the parts a caller needs to drive
 * and inspect it. Top-level objects get tags because shown code finds them that way: for example,
 * CurrencyListener finds the hero by the "Hero" tag, and HeroInstance and SceneLoader look up
 * "SceneLoader" and "Hero". UI objects are created under the UI root and written into their
 * handlers' fields. Most objects go through the helpers Tagged or Child.
 */
using UnityEngine;
using Declarations;

/// <summary>
/// The hub scene as the editor holds it, built in code: the tagged objects with their components,
/// wired as their fields expect.
/// </summary>
public class HubScene {
	public SceneLoader sceneLoader;
	public HeroInstance hero;
	public UIRootManager uiRootManager;
	public QuestionPanelHandler questionPanel;
	public DailyRewardPanelHandler dailyRewardPanel;
	public DailyRewardManager dailyRewardManager;
	public MetaGameData metaGameData;
	public SocialPlatformManager socialPlatformManager;
	public UILabel goldLabel, gekkoLabel, fateLabel;

	public static HubScene Build() {
		HubScene scene = new HubScene();

		GameObject loader = Tagged("SceneLoader", "SceneLoader");
		scene.sceneLoader = loader.AddComponent<SceneLoader>();
		loader.AddComponent<TurnHandler>();
		loader.AddComponent<EventHandler>();
		loader.AddComponent<ScreenshotManager>();
		scene.sceneLoader.HUBMap = true;

		GameObject heroObject = Tagged("Hero", "Hero");
		scene.hero = heroObject.AddComponent<HeroInstance>();
		scene.hero.HUBMap = true;
		scene.hero.heroName = "Clone";

		GameObject uiRoot = Tagged("UIRoot", "UIRoot");
		uiRoot.AddComponent<UIRoot>();
		scene.uiRootManager = uiRoot.AddComponent<UIRootManager>();

		scene.questionPanel = Child<QuestionPanelHandler>(uiRoot, "Question Panel");
		// The window is a UISprite object under the panel. The label is created under the window,
		// so hiding the window also hides the label.
		scene.questionPanel.questionWindow = Child<UISprite>(scene.questionPanel.gameObject, "Window").gameObject;
		scene.questionPanel.questionLabel = Child<UILabel>(scene.questionPanel.questionWindow, "Label");
		// Only the window starts hidden. The handler's own object stays active.
		scene.questionPanel.questionWindow.SetActive(false);
		scene.uiRootManager.questionPanel = scene.questionPanel;

		scene.dailyRewardPanel = Child<DailyRewardPanelHandler>(uiRoot, "Daily Reward Panel");
		scene.dailyRewardPanel.crystalLabel = Child<UILabel>(scene.dailyRewardPanel.gameObject, "Crystals");
		scene.dailyRewardPanel.itemSlot = Child<UIInventoryItem>(scene.dailyRewardPanel.gameObject, "Item");
		scene.dailyRewardPanel.itemSlot.sprite = Child<tk2dSprite>(scene.dailyRewardPanel.itemSlot.gameObject, "icon");
		// The whole panel starts inactive. DailyRewardPanelHandler.Initialize activates it to show
		// a reward, and OnCollectClick hides it again.
		scene.dailyRewardPanel.gameObject.SetActive(false);
		scene.uiRootManager.dailyRewardPanel = scene.dailyRewardPanel.gameObject;
		scene.uiRootManager.nonEssentialWindows = new GameObject[] { scene.dailyRewardPanel.gameObject };

		scene.uiRootManager.messageLabel = Child<UILabel>(uiRoot, "Message Label");
		// The message label starts hidden.
		scene.uiRootManager.messageLabel.gameObject.SetActive(false);
		scene.goldLabel = Child<UILabel>(uiRoot, "Scrap Label");
		// Each currency label gets the listener for its own currency. Their Start methods only run
		// on a frame the host runs.
		scene.goldLabel.gameObject.AddComponent<GoldListener>();
		scene.gekkoLabel = Child<UILabel>(uiRoot, "Gekko Label");
		scene.gekkoLabel.gameObject.AddComponent<GekkoListener>();
		scene.fateLabel = Child<UILabel>(uiRoot, "Fate Label");
		scene.fateLabel.gameObject.AddComponent<FateListener>();

		scene.metaGameData = Tagged("MetaGameData", "MetaGameData").AddComponent<MetaGameData>();

		GameObject social = Tagged("SocialPlatformManager", "SocialPlatformManager");
		social.AddComponent<SteamManager>();
		scene.socialPlatformManager = social.AddComponent<SocialPlatformManager>();

		// This object has no tag, so it is reached only through the dailyRewardManager field.
		GameObject daily = new GameObject("DailyRewardManager");
		daily.AddComponent<ServerTimeChecker>();
		scene.dailyRewardManager = daily.AddComponent<DailyRewardManager>();
		scene.dailyRewardManager.sceneLoader = scene.sceneLoader;
		scene.dailyRewardManager.crystalRewards = new int[] { 5, 10, 15 };
		scene.dailyRewardManager.rewardLootTable = new LootTable();
		// LootTable.Roll picks by weight in list order. With weights 3 and 1 the total is 4, so a
		// pick of 0 to 2 lands on the medkit and 3 lands on the scrap magnet.
		scene.dailyRewardManager.rewardLootTable.elements.Add(new InventionTableElement(new ItemData { refID = "medkit", spriteName = "Medkit" }, 3));
		scene.dailyRewardManager.rewardLootTable.elements.Add(new InventionTableElement(new ItemData { refID = "scrapmagnet", spriteName = "ScrapMagnet" }, 1));
		return scene;
	}

	/// <summary>
	/// Creates a root object with the given name and tag, which FindGameObjectWithTag lookups rely
	/// on.
	/// </summary>
	public static GameObject Tagged(string name, string tag) {
		GameObject go = new GameObject(name);
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Creates a named object parented to the given object and returns the new T on it.
	/// Deactivating the parent therefore hides the child too.
	/// </summary>
	public static T Child<T>(GameObject parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}
}
