using UnityEngine;

// An object standing on a map tile.
public class PlaceableObjectInstance : MonoBehaviour {
    public TileInstance tile;
}
