// The host's scenes, built in code in build order: each makes the plainest objects that let that scene's
// jobs run.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.AddScene("Loading", Loading);
	}

	// A child of parent (or a root object) with the given component.
	public static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static void Loading()
	{
		GameObject canvas = Make<Canvas>("Canvas").gameObject;
		FakeLoading loading = Make<FakeLoading>("FakeLoading", canvas);
		loading.ProgressBar = Make<Image>("ProgressBar", canvas);
		loading.ProgressBar.type = Image.Type.Filled;
		loading.ProgressBar.fillAmount = 0;
		loading.Progress = Make<Text>("Progress", canvas);
	}
}
