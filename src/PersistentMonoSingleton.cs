using UnityEngine;

/// <summary>
/// A MonoSingleton whose game object is kept across scene loads.
/// </summary>
public class PersistentMonoSingleton<T> : MonoSingleton<T> where T : MonoSingleton<T>
{
	protected override void Awake()
	{
		base.Awake();

		if (Instance == this)
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
