/*
 * Holds a static, shared list of companion data-log entries and a save name. It also maps an
 * item's base value to a star rarity.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataLogManager : MonoBehaviour {
    public static List<DataLogEntry> companionsList = new List<DataLogEntry>();
    public static string SaveFileName = "DataLog";

    // Rarity from 1 to 5 stars by the item's base value.
    public static int FindRarity(int baseItemValue) {
        if (baseItemValue < 50) return 1;
        if (baseItemValue < 100) return 2;
        if (baseItemValue < 200) return 3;
        // Each bound is exclusive: 199 gives 3 stars and 200 gives 4.
        if (baseItemValue < 400) return 4;
        return 5;
    }
}
