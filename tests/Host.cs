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

	// A fresh engine with the example's scenes, none loaded yet: a test may set saved keys first.
	public static void Fresh()
	{
		Engine.Reset();
		Scenes.Register();
	}

	// Loads a scene of the example as the game loads it and runs its first frame.
	public static void Open(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Engine.EndOfFrame();
		Engine.Frame();
	}

	public static MenuManager Menu(int scores = 0)
	{
		Fresh();
		PlayerPrefs.SetInt("scores", scores);
		Open("Menu");
		return Object.FindObjectOfType<MenuManager>();
	}

	// The Game scene in single mode (or online with mode 0), once Init has loaded the level.
	public static Main Battle(int mode = 1)
	{
		Fresh();
		PlayerPrefs.SetInt("gameMode", mode);
		PlayerPrefs.SetString("mechname", "Ace");
		Open("Game");
		Until(() => Main.Instance.gm.needtostart);
		return Main.Instance;
	}

	public static PlayerController[] Bots()
	{
		return System.Array.FindAll(Object.FindObjectsOfType<PlayerController>(), p => p.isBot);
	}

	// A bullet of the given mech's slot, placed on the target.
	public static void Shoot(PlayerController target, int owner, int damage)
	{
		Bullet bullet = Object.Instantiate(target.mechWeapons[0].GetComponent<MechWeapon>().bullet, target.transform.position, Quaternion.identity).GetComponent<Bullet>();
		bullet.numMechOwner = owner;
		bullet.damage = damage;
		Engine.Frame();
	}

	// Whether the game asked for the scene, whether or not the example builds it yet.
	public static bool Requested(string scene)
	{
		return Engine.Log.Any(l => l.StartsWith("Loading scene " + scene) || l.StartsWith("Scene '" + scene + "'"));
	}

	public static int Count(string line) { return Engine.Log.Count(l => l == line); }

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	// Runs frames until the condition holds, at most limit of them.
	public static void Until(System.Func<bool> condition, int limit = 3000)
	{
		for (int i = 0; i < limit && !condition(); i++) Engine.Frame();
		Assert.True(condition(), "not reached in " + limit + " frames");
	}
}
