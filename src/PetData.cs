/*
 * A pet's clonability, refID and crystal cost, set from its rarity.
 */
using UnityEngine;

public class PetData : MonoBehaviour {
    public bool isClonable;
    public string refID;
    public int petCost;
    // Crystal cost for rarity 1 to 5.
    public int[] costByRarity = {10, 20, 40, 80, 160};

    /// <summary>
    /// Rarity runs from 1 to 5; rarity 3 reads costByRarity[2], which is 40.
    /// </summary>
    public void SetCostByRarity(int rarity) {
        this.petCost = this.costByRarity[rarity - 1];
    }
}
