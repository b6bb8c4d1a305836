/*
 * Defines how prefab instances are supplied by id, position and rotation, and later released.
 */
using UnityEngine;

public interface IPunPrefabPool
{
	GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

	void Destroy(GameObject gameObject);
}
