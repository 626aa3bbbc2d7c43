using UnityEngine;

public abstract class SimpleTransform : MonoBehaviour
{
	public float speed = 1.0f;
	public Transform root;
	public bool randomizeStartTime;

	protected float timer;

	/// <summary>
	/// Reparenting keeps the world pose, so the object ends at zero local position and rotation
	/// under the pivot. Subclasses can then write absolute local values. Subclasses must not
	/// declare their own Start.
	/// </summary>
	private void Start()
	{
		// we will add a pivot transform in the parent of the transform
		// so an empty object is not needed
		root = new GameObject(gameObject.name + " SimpleTransform pivot").transform;
		root.transform.parent = transform.parent;
		root.transform.position = transform.position;
		root.transform.rotation = transform.rotation;
		root.transform.localScale = transform.localScale;

		transform.parent = root;

		if (randomizeStartTime)
			timer = Random.value;
	}
}
