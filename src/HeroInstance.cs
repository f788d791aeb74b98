/*
 * Holds the hero's state: base and temporary stats, three currencies, equipped weapon and armour,
 * inventory and research progress. Setting Scrap, GekkoCredits or Crystal sends OnHeroChanged to
 * each object in listeners, and AddToInventory sends OnHeroInventoryChanged. Listener objects add
 * themselves to that list. Equipment bonuses are summed on demand from the equipped items. The
 * turn handler is found through the tagged scene loader on every read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The hero (tagged "Hero"): stats, currencies, equipment and inventory. Changes are told to the
/// objects in listeners.
/// </summary>
public class HeroInstance : MovingObject {

	public string heroName;
	public int level;
	public int levelDepth;
	public int totalTiles;
	public bool HUBMap;

	public int scrap;
	int gekkoCredits;
	int crystal;
	public int startRunScrap;
	public int crystalReward;
	public bool distanceHighScore;
	public bool xpHighScore;
	public bool scrapHighScore;

	public int strength;
	public int tempStrength;
	public int wits;
	public int tempWits;
	public int fate;
	public int tempFate;

	public HeroClassData classData = new HeroClassData();
	public ItemInstance weapon = new ItemInstance();
	public ItemInstance armor = new ItemInstance();
	public List<ItemInstance> inventory = new List<ItemInstance>();
	public int maximumInventoryCapacity;
	public List<StatusInstance> statusList = new List<StatusInstance>();

	public int researchLevel;
	public int researchXP;
	public int researchXPGained;
	public int startingResearchLevel;
	public int startingResearchXP;
	public int[] researchLevelUp;

	public List<GameObject> listeners = new List<GameObject>();

	/// <summary>
	/// Set scrap through this property rather than the public scrap field, so listeners hear the
	/// change. The other two currencies can only be set through their properties, since their
	/// fields are private.
	/// </summary>
	public int Scrap {
		get { return scrap; }
		set { scrap = value; TellListeners("OnHeroChanged"); }
	}

	public int GekkoCredits {
		get { return gekkoCredits; }
		set { gekkoCredits = value; TellListeners("OnHeroChanged"); }
	}

	public int Crystal {
		get { return crystal; }
		set { crystal = value; TellListeners("OnHeroChanged"); }
	}

	/// <summary>
	/// Sums one bonus over weapon and armour, skipping a slot with no item data. For example,
	/// strBonus 2 on the weapon and 1 on the armour gives 3.
	/// </summary>
	public int StrItemBonus { get { return EquipmentBonus(d => d.strBonus); } }
	public int WitsItemBonus { get { return EquipmentBonus(d => d.witsBonus); } }
	public int FateItemBonus { get { return EquipmentBonus(d => d.fateBonus); } }

	/// <summary>
	/// Needs an object tagged SceneLoader that carries a SceneLoader component.
	/// </summary>
	public TurnHandler turnHandler {
		get { return GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler; }
	}

	/// <summary>
	/// Adds the item; with stack, a stackable item already held only grows by the amount.
	/// </summary>
	public void AddToInventory (ItemInstance item, bool stack) {
		ItemInstance held = null;
		// Only stackable items that have data are merged. Otherwise, or when no held item has the
		// same refID, the item is added as a new entry.
		if(stack && item.itemData != null && item.itemData.canBeStacked) {
			// Every held item is read by its refID here, so each one needs item data.
			held = inventory.Find(it => it.itemData.refID == item.itemData.refID);
		}
		// Merging adds the amounts: holding 2 medkits and adding 3 leaves one entry of 5.
		if(held != null) held.amount += item.amount;
		else inventory.Add(item);
		TellListeners("OnHeroInventoryChanged");
	}

	public IEnumerator UseTeleporter (string level) {
		yield return new WaitForSeconds(1f);
		// After a one-second wait, a next level name set on the scene loader takes the place of
		// the level argument.
		string next = GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().nextLevelName;
		Application.LoadLevel(string.IsNullOrEmpty(next) ? level : next);
	}

	// The hero's throw has ended: the turn is free again.
	public void OnAnimationFinished () {
		turnHandler.lockTurn = false;
	}

	int EquipmentBonus (System.Func<ItemData, int> bonus) {
		int sum = 0;
		if(weapon.itemData != null) sum += bonus(weapon.itemData);
		if(armor.itemData != null) sum += bonus(armor.itemData);
		return sum;
	}

	void TellListeners (string message) {
		// This loops over a copy, so a listener may change the list while it is being told.
		foreach(GameObject listener in listeners.ToArray()) {
			listener.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
