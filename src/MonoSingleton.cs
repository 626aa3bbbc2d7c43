using UnityEngine;

/// <summary>
/// One component of type T for the whole game. Instance is the one already in the scene, or a new
/// game object made for it, and Init runs once when the instance comes to be.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	#region Variables
	private static T instance;

	private bool hasBeenInit;
	#endregion

	#region Properties
	/// <summary>
	/// Unity's null check also catches an instance whose object was destroyed, so a later scene's
	/// component or a new object takes its place.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				T found = FindObjectOfType<T>();
				if (found == null)
				{
					// AddComponent runs Awake, which already registers the new component.
					found = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				// Registers components whose own Awake hides this one's.
				((MonoSingleton<T>)found).Register();
			}
			return instance;
		}
	}
	#endregion

	#region Unity Methods
	protected virtual void Awake()
	{
		Register();
	}
	#endregion

	#region Methods
	/// <summary>
	/// The instance is set before Init runs, so Init may already use Instance. A second component
	/// of the same type is left unregistered.
	/// </summary>
	private void Register()
	{
		if (instance == null)
		{
			instance = (T)this;
		}

		if (instance != this || hasBeenInit)
		{
			return;
		}

		hasBeenInit = true;
		Init();
	}

	public virtual void Init()
	{
	}

	/// <summary>
	/// The object goes at the end of the frame; the next Instance finds or makes another.
	/// </summary>
	public void DestroyInstance()
	{
		Destroy(gameObject);

		if (instance == this)
		{
			instance = null;
		}
	}
	#endregion
}
