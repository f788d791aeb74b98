/// <summary>
/// Four facings: back or front, each to the right or the left.
/// </summary>
public enum Facing {
	BackRight,
	BackLeft,
	FrontLeft,
	FrontRight
}
