/// <summary>
/// The kinds of play: survival, mission or practice.
/// </summary>
public enum MissionType {
	Survival,
	Mission,
	Practice
}
