using UnityEngine;

/// <summary>
/// An enemy or companion on the map: its stats, its data-log icon and the item that spawns it as
/// a follower.
/// </summary>
public class EnemyInstance : MovingObject {
    public string refID;
    public string dataLogIconName;
    public int health;
    public int maxHealth;
    public int strength;
    public int wits;
    public int defense;
    public int baseDodge;
    public int minDamage;
    public int maxDamage;
    public ItemInstance followerSpawnItem = new ItemInstance();

    public int TotalStrength { get { return this.strength; } }
    public int TotalWits { get { return this.wits; } }

    // e.g. "2-5"
    public string GetDamageRangeString() {
        return this.minDamage + "-" + this.maxDamage;
    }
}
