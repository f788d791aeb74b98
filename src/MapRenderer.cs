using UnityEngine;

public class MapRenderer : MonoBehaviour {
    public float tileWidth = 100f;
    public float tileHeight = 100f;
    public float z = 0f;

    // Linear in the coordinate, so coordinate differences convert to directions too.
    public Vector3 ConvertToRealPosition(MapCoordinate c) {
        return new Vector3(c.x * this.tileWidth, c.y * this.tileHeight, this.z);
    }
}
