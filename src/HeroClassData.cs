/// <summary>
/// Per-class values: a fate bonus and a gender string.
/// </summary>
[System.Serializable]
public class HeroClassData {
	public int fateBonus;
	public string gender;
}
