// Stand-in for the game engine's scene loading (UnityEngine.SceneManagement): loads at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Engine.Load(name, mode == LoadSceneMode.Additive);
		}
	}
}
