using UnityEngine;

/// <summary>
/// The engine object Main instantiates from its prefab: initialised at once, begun once the game
/// exists, then looped once a frame. A self-actuating engine calls its own Loop from Update after
/// Begin; Main turns that off and calls Loop from its own loop instead. No game code hangs off the
/// engine's frame, so Loop has no work of its own.
/// </summary>
public class UnityXEngine : MonoBehaviour
{
	#region Variables
	public bool selfActuating = true;

	public bool hasBeenInit { get; private set; }
	public bool hasBegun { get; private set; }
	#endregion

	#region Methods
	public void Init()
	{
		hasBeenInit = true;
		hasBegun = false;
	}

	public void Begin()
	{
		hasBegun = true;
	}

	public void Loop()
	{
	}
	#endregion

	#region Unity Methods
	protected virtual void Update()
	{
		if (selfActuating && hasBegun)
		{
			Loop();
		}
	}
	#endregion
}
