/*
 * Tests single game components, each set up in a fresh scene through Made or Engine.Build or
 * inside a battle opened by Host.Battle, and advanced with Engine.Frame and Engine.Frames. Timings
 * in the checks imply about 30 frames to a second of game time, as the FPS label reading 30 or 31
 * shows. Each test reads positions, colours, active flags, names or log counts after a set number
 * of frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Builds a T on a new object with the given name inside Engine.Build and places it at the
	/// given point, the origin by default; the component is carried out of the closure through a
	/// local.
	/// </summary>
	static T Made<T>(string name, Vector3 at = default(Vector3)) where T : Component
	{
		T c = null;
		Engine.Build(() => { c = Scenes.Make<T>(name); c.transform.position = at; });
		return c;
	}

	[Fact]
	public void MechWalkingIntoTheDoorTriggerOpensBothDoors()
	{
		Main main = Host.Battle();
		// Waits up to 150 frames for the left door to start moving to positive x, then 60 more
		// frames for both doors to reach their open spots at x = 3 and x = -3 with z = 15.
		Host.Until(() => GameObject.Find("DoorLeft") != null && GameObject.Find("DoorLeft").transform.position.x > 0, 150);
		Engine.Frames(60);
		Assert.Equal(new Vector3(3, 0, 15), GameObject.Find("DoorLeft").transform.position);
		Assert.Equal(new Vector3(-3, 0, 15), GameObject.Find("DoorRight").transform.position);
	}

	[Fact]
	public void OptimizerKeepsOnlyNearTreesOn()
	{
		Host.Battle();
		// At first only one object tagged Tree is found; moving the optimizer to z = 150 leaves
		// Tree1 as the only one after a frame.
		Assert.Single(GameObject.FindGameObjectsWithTag("Tree"));
		Host.Find<Optimizer>("Optimizer(Clone)").transform.position = new Vector3(0, 0, 150);
		Engine.Frame();
		Assert.Equal("Tree1(Clone)", GameObject.FindGameObjectsWithTag("Tree").Single().name);
	}

	[Fact]
	public void ResizerShiftsButtonsByTheScreenRatio()
	{
		Host.Fresh();
		GameObject button = Made<Transform>("Button", new Vector3(90, 5, 0)).gameObject;
		Engine.Build(() => Scenes.Make<Resizer>("Resizer").btn = new[] { button });
		// On the default 1280 by 720 screen the button at x = 90 is moved to 90 * 1280 / 960 =
		// 120; setting the width to 960 and pressing U brings it back to 90 with y kept at 5.
		Assert.Equal(120, button.transform.position.x, 3);
		Screen.width = 960;
		Input.PressKey(KeyCode.U);
		Engine.Frame();
		Assert.Equal(90, button.transform.position.x, 3);
		Assert.Equal(5, button.transform.position.y);
	}

	[Fact]
	public void ShowHideShowsButtonsWhileAMenuIsOn()
	{
		Host.Fresh();
		ShowHide sh = Made<ShowHide>("ShowHide");
		sh.menu = new[] { Made<Transform>("Menu1").gameObject, Made<Transform>("Menu2").gameObject };
		sh.btn1 = Made<Transform>("Button1").gameObject;
		sh.btn2 = Made<Transform>("Button2").gameObject;
		// The buttons stay on while one menu is still active and both go off once every menu is
		// off.
		sh.menu[0].SetActive(false);
		Engine.Frame();
		Assert.True(sh.btn1.activeSelf && sh.btn2.activeSelf);
		sh.menu[1].SetActive(false);
		Engine.Frame();
		Assert.False(sh.btn1.activeSelf || sh.btn2.activeSelf);
	}

	[Fact]
	public void FaderFadesToClearThenSwitchesOffAndFadesAgainWhenShown()
	{
		Host.Fresh();
		Image image = Made<Image>("Image");
		Engine.Build(() => image.gameObject.AddComponent<Fader>());
		// Alpha falls to 0.5 in 15 frames, so the full fade takes about 30 frames, and by frame 31
		// the object has switched itself off.
		Engine.Frames(15);
		Assert.Equal(0.5f, image.color.a, 3);
		Engine.Frames(16);
		Assert.False(image.gameObject.activeSelf);
		// Turning the object back on restarts the fade, so one frame gives an alpha of 29/30.
		image.gameObject.SetActive(true);
		Engine.Frame();
		Assert.Equal(29f / 30, image.color.a, 3);
	}

	[Fact]
	public void HideByTimerHidesTheBonusTextOrDestroysInUnscaledTime()
	{
		Main main = Host.Battle();
		Host.Until(() => Host.Bots().Length == 1, 500);
		Engine.Frame();
		Host.Shoot(Host.Bots()[0], 0, 500);
		Assert.True(main.goTextBonusXP.activeSelf);
		// The bonus text from the kill hides between 58 and 60 frames after it appears, about two
		// seconds.
		Engine.Frames(58);
		Assert.True(main.goTextBonusXP.activeSelf);
		Engine.Frames(2);
		Assert.False(main.goTextBonusXP.activeSelf);
		HideByTimer gone = Made<HideByTimer>("Gone");
		// Set to destroy and to use unscaled time, Gone disappears within 31 frames even with
		// timeScale at 0; the == null check relies on a destroyed object comparing equal to null.
		gone.isDestroy = gone.isUnscaledDeltaTime = true;
		Time.timeScale = 0;
		Engine.Frames(31);
		Assert.True(gone == null);
	}

	[Fact]
	public void DestroyerRemovesTheBulletsHitEffect()
	{
		Main main = Host.Battle();
		Host.Shoot(main.plc, 1, 1);
		GameObject fx = GameObject.Find("HitFx(Clone)");
		Assert.NotNull(fx);
		// The hit effect left by the shot must be destroyed within 16 frames.
		Engine.Frames(16);
		Assert.True(fx == null);
	}

	[Fact]
	public void FpsLabelCountsTheLastSecondAndF1TogglesIt()
	{
		Host.Battle();
		// The label reads 30.00 or 31.00 frames for the last second; each F1 press takes effect on
		// the next frame and toggles the label off and then on again.
		Assert.Matches("^FPS : 3[01].00$", Engine.Labels.Single(l => l.StartsWith("FPS")));
		Input.PressKey(KeyCode.F1);
		Engine.Frame();
		Assert.DoesNotContain(Engine.Labels, l => l.StartsWith("FPS"));
		Input.PressKey(KeyCode.F1);
		Engine.Frame();
		Assert.Contains(Engine.Labels, l => l.StartsWith("FPS"));
	}

	[Fact]
	public void WorldmapTurnsThreeDegreesASecond()
	{
		Host.Fresh();
		Worldmap map = Made<Worldmap>("Worldmap");
		Engine.Frames(30);
		// 30 frames give 3 degrees of yaw, so the map turns 3 degrees a second.
		Assert.Equal(3, map.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void CameraTargetKeepsItsOffsetAndShakesInUnscaledTime()
	{
		Host.Fresh();
		CameraTarget camera = Made<CameraTarget>("Camera");
		camera.target = Made<Transform>("Mech", new Vector3(5, 0, 5));
		Engine.Frame();
		// The camera stays at its target plus (0, 17, -12); a 0.5 second shake still moves it with
		// timeScale at 0 and is over within 17 frames.
		Assert.Equal(new Vector3(5, 17, -12), camera.transform.position);
		Time.timeScale = 0;
		camera.StartNoise(0.5f);
		Engine.Frames(14);
		Assert.NotEqual(new Vector3(5, 17, -12), camera.transform.position);
		Engine.Frames(3);
		Assert.Equal(new Vector3(5, 17, -12), camera.transform.position);
	}

	[Fact]
	public void BillboardYawsTowardTheCameraAndNeverTilts()
	{
		Host.Fresh();
		Made<Camera>("Main Camera", new Vector3(10, 20, 0)).tag = "MainCamera";
		BillboardLaub board = Made<BillboardLaub>("Board");
		Engine.Frame();
		// With the camera at (10, 20, 0) and the board at the origin, the board turns to yaw 90
		// while its x and z angles stay at 0 even though the camera is 20 units up.
		Assert.Equal(new Vector3(0, 90, 0), board.transform.eulerAngles);
	}

	[Fact]
	public void AudioPlaysItsSource()
	{
		Host.Fresh();
		Audio audio = null;
		Engine.Build(() => audio = Scenes.Make<AudioSource>("Click").gameObject.AddComponent<Audio>());
		// SendMessage("Play") reaches Audio, which plays the AudioSource on the same object, and
		// the stub logs that once as "Sound Click".
		audio.SendMessage("Play");
		Assert.Equal(1, Host.Count("Sound Click"));
	}

	[Fact]
	public void SwipeGivesDragDeltasUntilReleaseThenWaitsForSetOn()
	{
		Host.Fresh();
		SimpleSwipe swipe = Made<SimpleSwipe>("Swipe");
		Input.SetMouse(100, 100, true, false);
		// A press at (100, 100) and a drag to (130, 160) read as dx 1 and dy 2 for the 30 by 60
		// pixel move.
		Engine.Frame();
		Input.SetMouse(130, 160, false, false);
		Engine.Frame();
		Assert.Equal(1f, swipe.dx, 3);
		Assert.Equal(2f, swipe.dy, 3);
		Input.SetMouse(130, 160, false, true);
		// After the release the swipe is off, so a new press leaves dx at 0 until SetOn(true),
		// which takes the current mouse x of 200 as firstX.
		Engine.Frame();
		Input.SetMouse(200, 200, true, false);
		Engine.Frame();
		Assert.False(swipe.isOn);
		Assert.Equal(0, swipe.dx);
		swipe.SetOn(true);
		Assert.Equal(200, swipe.firstX);
		Input.SetMouse(230, 200, false, false);
		Engine.Frame();
		Assert.True(swipe.dx > 0);
	}

	[Fact]
	public void InitWorldSpawnsEachPrefabOnce()
	{
		Host.Fresh();
		GameObject tree = null;
		Engine.Build(() =>
		{
			tree = Engine.Prefab(new GameObject("Tree"));
			Scenes.Make<InitWorld>("World").gos = new[] { tree, tree };
		});
		// Every entry of gos is spawned, so a prefab listed twice yields two clones after three
		// frames.
		Engine.Frames(3);
		Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Tree(Clone)"));
	}
}
