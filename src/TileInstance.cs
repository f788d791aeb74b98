using UnityEngine;

// A map tile; the objects standing on it are its children.
public class TileInstance : MonoBehaviour {
    public MapCoordinate coordinates;
}
