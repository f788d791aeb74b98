using UnityEngine;

public class EnemyAnimationManager : MonoBehaviour {
    // The bone animation shown for this enemy (and for its clone in the pet carousel).
    public GameObject EnemyAnimationPrefab;
}
