/*
 * Starts scene loads one at a time and reports each request through start and complete events. A
 * request is wrapped in a SceneLoaderObject, checked, then stored in currentLoad. Async methods
 * run a coroutine that tracks progress, while the other methods start the load and complete at
 * once. CompleteLoad marks the request complete, clears currentLoad when it matches, and raises
 * OnCompleteLoad, for failed requests as well.
 */
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoSingleton<SceneLoader> 
{
	public delegate void OnCompleteLoadEvent(SceneLoaderObject sceneLoadObject);
	public delegate void OnStartLoadEvent(SceneLoaderObject sceneLoadObject);
	
	public SceneLoaderObject currentLoad;
	
	/// <summary>
	/// True from the moment a request passes the checks until CompleteLoad runs for it.
	/// </summary>
	public bool Loading
	{
		get { return (currentLoad != null); }
	}
	public event OnStartLoadEvent OnStartLoad;
	public event OnCompleteLoadEvent OnCompleteLoad;
	
	public virtual void LoadScene(string _sceneToLoad, SceneLoaderMethod _method = SceneLoaderMethod.LoadLevel, ThreadPriority _threadPriority = ThreadPriority.Normal)
	{
		this.LoadScene(new SceneLoaderObject(_sceneToLoad, _method, _threadPriority));
	}
	
	public virtual void LoadScene(SceneLoaderObject sceneLoader)
	{
		Debug.Log("SceneLoader LoadScene: " + sceneLoader.sceneNameToLoad);
		
		SceneLoaderObject sceneLoad = sceneLoader;

		// The asset database swap happens before the checks below, so it also happens when the
		// request then fails for a reason other than a load already in progress.
		if (currentLoad == null && sceneLoader.sceneNameToLoad == SceneName.TitleMenu)
		{
			PersistentMonoSingleton<Main>.Instance.databaseLoader.UnloadDatabases();
			PersistentMonoSingleton<Main>.Instance.databaseLoader.LoadTitleAssetDatabase();
		}
		else if (currentLoad == null && sceneLoader.sceneNameToLoad == SceneName.Map)
		{
			PersistentMonoSingleton<Main>.Instance.databaseLoader.UnloadDatabases();
			PersistentMonoSingleton<Main>.Instance.databaseLoader.LoadMapAssetDatabase();
		}
		else if (currentLoad == null && sceneLoader.sceneNameToLoad == SceneName.Battle)
		{
			PersistentMonoSingleton<Main>.Instance.databaseLoader.UnloadDatabases();
			PersistentMonoSingleton<Main>.Instance.databaseLoader.LoadBattleAssetDatabase();
		}
		
		// Starting is set and OnStartLoad is raised before any check, so listeners also see
		// requests that later fail.
		sceneLoad.state = SceneLoaderObjectState.Starting;
		
		if (OnStartLoad != null)
			OnStartLoad(sceneLoad);
		
		if (!Application.CanStreamedLevelBeLoaded(sceneLoader.sceneNameToLoad))
		{
			sceneLoad.result = SceneLoaderResult.FailSceneNotFound;
			this.CompleteLoad(sceneLoad);
			return;
		}
		
		if (sceneLoad.sceneNameToLoad == Application.loadedLevelName)
		{
			sceneLoad.result = SceneLoaderResult.FailSceneAlreadyActive;
			this.CompleteLoad(sceneLoad);
			return;
		}
		
		// The in-progress check comes last. The rejected request is a different object from
		// currentLoad, so CompleteLoad leaves the running load in place.
		if (currentLoad != null)
		{
			sceneLoad.result = SceneLoaderResult.FailLoadInProgress;
			this.CompleteLoad(sceneLoad);
			return;
		}
		
		currentLoad = sceneLoad;
		
		// Applies the request's priority to Unity's background loading before the load begins.
		Application.backgroundLoadingPriority = currentLoad.threadPriority;
		
		if (currentLoad.method == SceneLoaderMethod.LoadLevelAsync || currentLoad.method == SceneLoaderMethod.LoadLevelAdditiveAsync)
			this.StartCoroutine(this.LoadSceneAsync());
		else
		{
			// These methods still call Unity's async API, but they report Success and complete
			// without waiting, so currentLoad is cleared before the scene has finished loading.
			if(currentLoad.method == SceneLoaderMethod.LoadLevel)
				Application.LoadLevelAsync(sceneLoader.sceneNameToLoad);
			else if(currentLoad.method == SceneLoaderMethod.LoadLevelAdditive)
				Application.LoadLevelAdditiveAsync(sceneLoader.sceneNameToLoad);

			currentLoad.result = SceneLoaderResult.Success;

			this.CompleteLoad(currentLoad);
		}
	}
	/// <summary>
	/// Coroutine that polls the AsyncOperation each frame, copying its progress and adding frame
	/// time into currentLoad until it is done.
	/// </summary>
	protected IEnumerator LoadSceneAsync()
	{
		AsyncOperation async = null;
		
		if(currentLoad.method == SceneLoaderMethod.LoadLevelAsync)
			async = Application.LoadLevelAsync(currentLoad.sceneNameToLoad);
		else if(currentLoad.method == SceneLoaderMethod.LoadLevelAdditiveAsync)
			async = Application.LoadLevelAdditiveAsync(currentLoad.sceneNameToLoad);
			
		// This coroutine is started only for the two async methods, so one of the branches above
		// has set async.
		while (!async.isDone)
		{
			currentLoad.loadProgress = async.progress;
			currentLoad.loadTime += Time.deltaTime;
			yield return null;
		}
		
		currentLoad.result = SceneLoaderResult.Success;
		
		this.CompleteLoad(currentLoad);
		
	}
	
	protected virtual void CompleteLoad(SceneLoaderObject _sceneLoaderObject)
	{
		Debug.Log(DebugX.LogString(this, "Complete loading scene '" + _sceneLoaderObject.sceneNameToLoad + "' with result " + _sceneLoaderObject.result));

		_sceneLoaderObject.state = SceneLoaderObjectState.Complete;
		
		SceneLoaderObject _sceneLoaderCaller = _sceneLoaderObject;
		
		// Only the active request clears currentLoad. A request rejected while another load runs
		// leaves it untouched.
		if (_sceneLoaderObject == currentLoad)
			currentLoad = null;
		
		// Unused assets are released on every completion, including failures, before listeners are
		// called.
		Resources.UnloadUnusedAssets();
		
		if (OnCompleteLoad != null)
			OnCompleteLoad(_sceneLoaderCaller);
	}
}
/// <summary>
/// Scene names that LoadScene compares against to choose which asset database to load first.
/// </summary>
public class SceneName
{
    public static readonly string TitleMenu = "TitleMenu";
    public static readonly string CutScene = "CutScene";
    public static readonly string Map = "Map";
    public static readonly string Battle = "Battle";
}
