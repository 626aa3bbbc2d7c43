using UnityEngine;

/// <summary>
/// One scene load request as SceneLoader runs it: what to load and how, then its state, progress,
/// time and result.
/// </summary>
public class SceneLoaderObject
{
	public string sceneNameToLoad;
	public SceneLoaderMethod method;
	public ThreadPriority threadPriority;

	public SceneLoaderObjectState state = SceneLoaderObjectState.Inactive;
	public SceneLoaderResult result = SceneLoaderResult.None;

	/// <summary>
	/// Progress of the async operation, 0 to 1.
	/// </summary>
	public float loadProgress;
	/// <summary>
	/// Seconds the async load has taken so far.
	/// </summary>
	public float loadTime;

	public SceneLoaderObject(string sceneNameToLoad, SceneLoaderMethod method, ThreadPriority threadPriority)
	{
		this.sceneNameToLoad = sceneNameToLoad;
		this.method = method;
		this.threadPriority = threadPriority;
	}
}
