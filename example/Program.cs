/*
 * Drives the hub scene outside the engine, printing what the labels show as it goes. It starts a
 * fresh scene, builds the hub, seeds the hero's currencies and stats, then runs frames through
 * Host. It then checks the daily login and collects the reward via the panel's collect message.
 * Finally it adds scrap and runs frames until the scrap label reaches the new total.
 */
using System;
using UnityEngine;

// Does the engine's part for the hub scene: builds it, runs frames and prints what the labels show.
public static class Program {
	public static void Main() {
		Host.NewScene();
		// Clears stored prefs so that no values saved by an earlier run carry into this one.
		PlayerPrefs.DeleteAll();
		HubScene scene = HubScene.Build();
		scene.hero.Scrap = 120;
		scene.hero.GekkoCredits = 3;
		scene.hero.fate = 4;
		scene.hero.classData.fateBonus = 1;
		scene.hero.tempFate = 2;
		// This first frame lets the listeners' Start run and register them with the hero.
		Host.RunFrame();
		Print("Hub loaded", scene);

		scene.dailyRewardManager.CheckDailyLogin();
		Console.WriteLine("Daily login checked: reward panel " + (scene.dailyRewardPanel.gameObject.activeSelf ? "open" : "closed")
			+ ", crystals shown " + scene.dailyRewardPanel.crystalLabel.text
			+ ", item " + (scene.dailyRewardPanel.itemSlot.itemStack == null ? "none" : scene.dailyRewardPanel.itemSlot.itemStack.itemData.refID));

		// This takes the collect button's path: the panel sends its stored callback to its target
		// and then hides itself.
		scene.dailyRewardPanel.gameObject.SendMessage("OnCollectClick");
		Host.RunFrame();
		Console.WriteLine("Reward collected: panel " + (scene.dailyRewardPanel.gameObject.activeSelf ? "open" : "closed")
			+ ", hero crystals " + scene.hero.Crystal + ", meta inventory " + scene.metaGameData.metaInventory.Count + " item(s)");

		scene.hero.Scrap += 45;
		Console.WriteLine("Hero picked up 45 scrap (now " + scene.hero.Scrap + ")");
		// Each pass runs one frame and stops once the label shows the hero's scrap.
		for (int frame = 1; scene.goldLabel.text != scene.hero.Scrap.ToString(); frame++) {
			Host.RunFrame();
			Console.WriteLine("  frame " + frame + ": scrap label " + scene.goldLabel.text);
		}
		Print("After the pickup", scene);
	}

	static void Print(string step, HubScene scene) {
		Console.WriteLine(step + ": scrap " + scene.goldLabel.text + ", gekko " + scene.gekkoLabel.text + ", fate " + scene.fateLabel.text);
	}
}
