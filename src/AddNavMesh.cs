/*
 * On wake, additively loads the scene named after Init's first prefab, keeping the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AddNavMesh : MonoBehaviour 
{
	public string SceneName;

	void Awake()
	{
		SceneName = FindObjectOfType <Init>().prefabs[0].name;

		SceneManager.LoadScene(SceneName, LoadSceneMode.Additive);
	}
	

}
