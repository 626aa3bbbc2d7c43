/// <summary>
/// Two taunt kinds: greeting and challenge.
/// </summary>
public enum TauntType{
	Greeting,
	Challenge
}
