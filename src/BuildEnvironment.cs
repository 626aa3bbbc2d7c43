/// <summary>
/// Environment the build is made for (GameConfig.buildEnvironment).
/// </summary>
public enum BuildEnvironment
{
	PROD
}
