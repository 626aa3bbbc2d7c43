/*
 * Creates an object from a prefab id at a position and rotation, and disposes of such objects.
 */
using UnityEngine;

public interface IPunPrefabPool {
	GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
	void Destroy(GameObject gameObject);
}
