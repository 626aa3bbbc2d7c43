/// <summary>
/// Splash scene controller that skips gamepad disconnection checks and marks itself loaded during
/// Init.
/// </summary>
public class RSScene : BaseSceneController
{
	protected override bool hasToCheckForDisconnectedGamepads
	{
		get
		{
			return false;
		}
	}

	public override void Init(RGameState gameState)
	{
		base.Init(gameState);
		loaded = true;
	}
}
