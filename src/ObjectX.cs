using UnityEngine;

/// <summary>
/// Typed wrappers around Object.Instantiate and Object.FindObjectOfType. The prefab is a component
/// (or any Object), and the copy is returned as the same type.
/// </summary>
public static class ObjectX
{
	public static T Instantiate<T>(T prefab) where T : Object
	{
		return Object.Instantiate(prefab);
	}

	/// <summary>
	/// Instantiates the prefab under parent. With resetTransform the copy sits at the parent's
	/// origin with no rotation and unit scale; otherwise it keeps the prefab's local position,
	/// rotation and scale, now relative to parent.
	/// </summary>
	public static T InstantiateAsChild<T>(T prefab, Transform parent, bool resetTransform = false) where T : Component
	{
		T instance = Object.Instantiate(prefab);
		instance.transform.SetParent(parent, false);
		if (resetTransform)
		{
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
			instance.transform.localScale = Vector3.one;
		}
		return instance;
	}

	/// <summary>
	/// Instantiates the prefab under parent at a world position and rotation.
	/// </summary>
	public static T InstantiateAsChild<T>(T prefab, Transform parent, Vector3 position, Quaternion rotation) where T : Component
	{
		T instance = Object.Instantiate(prefab, position, rotation);
		instance.transform.SetParent(parent);
		return instance;
	}

	public static T FindObjectOfType<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}
}
