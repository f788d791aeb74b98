/// <summary>
/// Serializable holder of a single Status reference, kept in statusData.
/// </summary>
[System.Serializable]
public class StatusInstance {
	public Status statusData;
}
