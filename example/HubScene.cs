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
		HubScene s = new HubScene();

		GameObject loader = Tagged("SceneLoader", "SceneLoader");
		s.sceneLoader = loader.AddComponent<SceneLoader>();
		loader.AddComponent<TurnHandler>();
		loader.AddComponent<EventHandler>();
		loader.AddComponent<ScreenshotManager>();
		s.sceneLoader.HUBMap = true;

		GameObject heroObject = Tagged("Hero", "Hero");
		s.hero = heroObject.AddComponent<HeroInstance>();
		s.hero.HUBMap = true;
		s.hero.heroName = "Clone";

		GameObject uiRoot = Tagged("UIRoot", "UIRoot");
		uiRoot.AddComponent<UIRoot>();
		s.uiRootManager = uiRoot.AddComponent<UIRootManager>();

		s.questionPanel = Child<QuestionPanelHandler>(uiRoot, "Question Panel");
		s.questionPanel.questionWindow = Child<UISprite>(s.questionPanel.gameObject, "Window").gameObject;
		s.questionPanel.questionLabel = Child<UILabel>(s.questionPanel.questionWindow, "Label");
		s.questionPanel.questionWindow.SetActive(false);
		s.uiRootManager.questionPanel = s.questionPanel;

		s.dailyRewardPanel = Child<DailyRewardPanelHandler>(uiRoot, "Daily Reward Panel");
		s.dailyRewardPanel.crystalLabel = Child<UILabel>(s.dailyRewardPanel.gameObject, "Crystals");
		s.dailyRewardPanel.itemSlot = Child<UIInventoryItem>(s.dailyRewardPanel.gameObject, "Item");
		s.dailyRewardPanel.itemSlot.sprite = Child<tk2dSprite>(s.dailyRewardPanel.itemSlot.gameObject, "icon");
		s.dailyRewardPanel.gameObject.SetActive(false);
		s.uiRootManager.dailyRewardPanel = s.dailyRewardPanel.gameObject;
		s.uiRootManager.nonEssentialWindows = new GameObject[] { s.dailyRewardPanel.gameObject };

		s.uiRootManager.messageLabel = Child<UILabel>(uiRoot, "Message Label");
		s.uiRootManager.messageLabel.gameObject.SetActive(false);
		s.goldLabel = Child<UILabel>(uiRoot, "Scrap Label");
		s.goldLabel.gameObject.AddComponent<GoldListener>();
		s.gekkoLabel = Child<UILabel>(uiRoot, "Gekko Label");
		s.gekkoLabel.gameObject.AddComponent<GekkoListener>();
		s.fateLabel = Child<UILabel>(uiRoot, "Fate Label");
		s.fateLabel.gameObject.AddComponent<FateListener>();

		s.metaGameData = Tagged("MetaGameData", "MetaGameData").AddComponent<MetaGameData>();

		GameObject social = Tagged("SocialPlatformManager", "SocialPlatformManager");
		social.AddComponent<SteamManager>();
		s.socialPlatformManager = social.AddComponent<SocialPlatformManager>();

		GameObject daily = new GameObject("DailyRewardManager");
		daily.AddComponent<ServerTimeChecker>();
		s.dailyRewardManager = daily.AddComponent<DailyRewardManager>();
		s.dailyRewardManager.sceneLoader = s.sceneLoader;
		s.dailyRewardManager.crystalRewards = new int[] { 5, 10, 15 };
		s.dailyRewardManager.rewardLootTable = new LootTable();
		s.dailyRewardManager.rewardLootTable.elements.Add(new InventionTableElement(new ItemData { refID = "medkit", spriteName = "Medkit" }, 3));
		s.dailyRewardManager.rewardLootTable.elements.Add(new InventionTableElement(new ItemData { refID = "scrapmagnet", spriteName = "ScrapMagnet" }, 1));
		return s;
	}

	public static GameObject Tagged(string name, string tag) {
		GameObject go = new GameObject(name);
		go.tag = tag;
		return go;
	}

	public static T Child<T>(GameObject parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}
}
