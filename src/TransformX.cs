using UnityEngine;

/// <summary>
/// Transform helpers.
/// </summary>
public static class TransformX
{
	/// <summary>
	/// The first descendant with the given name, searched depth first at any depth (Transform.Find
	/// only follows a path); null when there is none.
	/// </summary>
	public static Transform FindInChildren(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindInChildren(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The names from the root down to this transform, e.g. "Main/Battle/Cursor". parentLevels
	/// limits how many parents are shown; a negative value shows them all.
	/// </summary>
	public static string HierarchyPath(this Transform transform, int parentLevels = -1)
	{
		string path = transform.name;
		Transform parent = transform.parent;
		for (int level = 0; parent != null && (parentLevels < 0 || level < parentLevels); level++)
		{
			path = parent.name + "/" + path;
			parent = parent.parent;
		}
		return path;
	}

	public static void SetLocalPositionX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}
}
