using UnityEngine;

public class MapInstance : MonoBehaviour {
    // The level's teleporter, a child of the tile it stands on.
    public GameObject teleporter;
}
