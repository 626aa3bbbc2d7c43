using UnityEngine;

/// <summary>
/// GameObject helpers.
/// </summary>
public static class GameObjectX
{
	/// <summary>
	/// Puts the object and all its descendants on the layer.
	/// </summary>
	public static void SetLayerRecursively(GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		Transform transform = gameObject.transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			SetLayerRecursively(transform.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>
	/// The object's own active flag, the one SetActive sets (activeSelf).
	/// </summary>
	public static bool GetActive(this GameObject gameObject)
	{
		return gameObject.activeSelf;
	}
}
