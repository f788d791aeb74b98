/// <summary>
/// Serializable status data: two names, obit phrase and adjective, and obitWeight.
/// </summary>
[System.Serializable]
public class Status {
	public string name;
	public string statusName;
	public string obitPhrase;
	public string obitAdjective = string.Empty;
	public int obitWeight;
}
