/// <summary>
/// The hero stat an event option tests against its difficulty.
/// </summary>
public enum EventOptionCheckStat {
	Strength,
	Wits,
	Fate
}
