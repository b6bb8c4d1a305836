// Starts the example's scenes afresh for each test; the stand-in engine is static, so tests run one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.Start();
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	// Runs frames until the condition holds, at most limit of them.
	public static void Until(System.Func<bool> condition, int limit = 3000)
	{
		for (int i = 0; i < limit && !condition(); i++) Engine.Frame();
		Assert.True(condition(), "not reached in " + limit + " frames");
	}
}
