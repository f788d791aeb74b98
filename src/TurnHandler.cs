using UnityEngine;

/// <summary>
/// While lockTurn is set, nothing in the scene takes its turn.
/// </summary>
public class TurnHandler : MonoBehaviour {
	public bool lockTurn;
}
