/// <summary>
/// The two states a carousel clone can be in: available or locked.
/// </summary>
public enum CloneState {
    Available,
    Locked
}
