/// <summary>
/// Carries which kind of mission is being played.
/// </summary>
[System.Serializable]
public class MissionInfo {
	public MissionType missionType;
}
