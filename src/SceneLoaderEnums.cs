/// <summary>
/// Scene-loading method choices, loader lifecycle states, and result codes with one success value
/// and five failure values.
/// </summary>
public enum SceneLoaderMethod
{
	LoadLevel,
	LoadLevelAdditive,
	LoadLevelAsync,
	LoadLevelAdditiveAsync
}

public enum SceneLoaderObjectState
{
	Inactive,
	Starting,
	Loading,
	Complete,
	Cancelled
}

public enum SceneLoaderResult
{
	None,
	Success,
	FailSceneNotFound,
	FailSceneAlreadyActive,
	FailLoadInProgress,
	FailInterrupted,
	FailCancelled
}
