/// <summary>
/// Identifies a controller family: PlayStation, two Xbox generations, or any other.
/// </summary>
public enum ControllerPlatform {
	Playstation,
	Xbox360,
	XboxOne,
	Other
}
