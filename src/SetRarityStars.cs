/*
 * Shows a rarity level by making the first level of five star sprites fully opaque and dimming the
 * rest to 0.2 alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetRarityStars : MonoBehaviour {

    public List<UISprite> stars = null;

    private int rarityLevel = 1;

    public void SetRarityLevel(int level) {
        // Exactly five stars are touched, so the list needs at least five entries; levels above 5
        // light all of them.
        for (int i = 0; i < 5; i++) {
            if (i < level) {
                stars[i].alpha = 1f;
            }
            else {
                stars[i].alpha = 0.2f;
            }
        }
    }
}
