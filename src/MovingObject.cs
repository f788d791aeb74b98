/*
 * Snaps a map object onto a tile's coordinates and position, then messages the tile's children;
 * here the path stack is only cleared and the moving flag only reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingObject : LocatableObject {

	protected Stack<MapCoordinate> path = new Stack<MapCoordinate>();
	protected bool isMoving;

	public void ClearPath () {
		path.Clear();
	}

	public void Stop () {
		isMoving = false;
	}

	/// <summary>
	/// Moves onto the tile, then tells the objects standing on it (the tile's children) "OnMoveFinished".
	/// </summary>
	public void MoveOnTile (TileInstance tile) {
		location = tile.coordinates;
		Transform tileTransform = tile.transform;
		Vector3 tilePos = tileTransform.position;
		// Keeps its own z, so only x and y follow the tile.
		transform.position = new Vector3(tilePos.x, tilePos.y, transform.position.z);

		// Copied first, so a receiver that changes the tile's children doesn't disturb the walk.
		List<GameObject> standing = new List<GameObject>();
		for(int i = 0; i < tileTransform.childCount; i++) {
			standing.Add(tileTransform.GetChild(i).gameObject);
		}
		foreach(GameObject obj in standing) {
			obj.SendMessage("OnMoveFinished", SendMessageOptions.DontRequireReceiver);
		}
	}
}
