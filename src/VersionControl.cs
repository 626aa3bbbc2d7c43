/// <summary>
/// The version of this build, the same number the version checks compare.
/// </summary>
public static class VersionControl
{
	public static string Version
	{
		get { return GameConfig.versionNumber; }
	}
}
