/*
 * A tile's x and y, compared by value: == and Equals match equal coordinates, and two nulls are
 * equal. Equal coordinates always give equal hashes.
 */
using System;

[Serializable]
public class MapCoordinate {
    public int x;
    public int y;

    public MapCoordinate(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public static bool operator ==(MapCoordinate a, MapCoordinate b) {
        if (ReferenceEquals(a, b)) return true;
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(MapCoordinate a, MapCoordinate b) {
        return !(a == b);
    }

    public override bool Equals(object obj) {
        return this == obj as MapCoordinate;
    }

    public override int GetHashCode() {
        return this.x * 7919 + this.y;
    }

    // Tiles apart when diagonal steps count as one.
    public static int CalculateChebyshevDistanceBetweenCoordinates(MapCoordinate a, MapCoordinate b) {
        // For example, (1,1) to (4,3) is max(3, 2) = 3.
        return Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));
    }
}
