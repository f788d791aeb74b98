/// <summary>
/// The steps of a dungeon event, as set through EventHandler.State.
/// </summary>
public enum EventState {
	Question,
	Testing,
	Success,
	Failure,
	GotAcknowledgement
}
