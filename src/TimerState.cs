/// <summary>
/// Paused is 1 in TimerState but 0 in TimeState, so casting between the two enums shifts the
/// meaning.
/// </summary>
public enum TimerState{
	Stopped,
	Paused,
	Playing
}

public enum TimeState{
	Paused,
	Playing,
	Rewinding
}
