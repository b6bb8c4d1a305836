// The Game scene: Main, GameManager, SinglePlayerMode, the level that Init loads, the mech prefab and the HUD.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each Fill call comes after the fields set by hand, because Fill skips any field that is
	/// already non-null. Objects hidden during the build stay unwoken, since scene builders run
	/// inside Engine.Build.
	/// </summary>
	static void Game()
	{
		Make<GBNHZshow>("GBNHZshow");
		GameObject canvas = Make<Canvas>("Canvas").gameObject;
		Camera camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<AudioListener>();
		SmoothFollow follow = camera.gameObject.AddComponent<SmoothFollow>();
		follow.tdt = 1;
		// The damping fields are non-public, so reflection sets both to 3. A name missing from
		// SmoothFollow makes GetField give null and SetValue throw, which ends the build here.
		foreach (string damping in new[] { "rotationDamping", "heightDamping" })
			typeof(SmoothFollow).GetField(damping, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(follow, 3f);

		GameManager gm = Make<GameManager>("GameManager", canvas);
		// Fill never makes arrays, so StarEnabled0..2 and StarDisabled0..2 are set by hand.
		gm.StarsEnabled = Array.ConvertAll(Many<Transform>("StarEnabled", 3, canvas), t => t.gameObject);
		gm.StarsDisabled = Array.ConvertAll(Many<Transform>("StarDisabled", 3, canvas), t => t.gameObject);
		gm.CameraMain = camera;
		gm.CameraAudioListener = camera.GetComponent<AudioListener>();
		Fill(gm, canvas);
		// Fill must run first, as it makes these popups. Hidden now, they are skipped by
		// Engine.Build's closing wake pass and wake only when first shown.
		foreach (GameObject popup in new[] { gm.PopupPause, gm.PopupPlayers, gm.PopupWin, gm.PopupLose, gm.PopupShop, gm.RespButton }) popup.SetActive(false);
		gm.RespButton.transform.parent = gm.PopupLose.transform;

		Main main = Make<Main>("Main");
		main.gm = gm;
		main.smoothFollow = follow;
		main.spawns = new Transform[4];
		// i % 2 picks x and i / 2 picks z, so spawns 0..3 sit at (0,0,0), (30,0,0), (0,0,30) and
		// (30,0,30).
		for (int i = 0; i < 4; i++)
		{
			main.spawns[i] = new GameObject("Spawn" + i).transform;
			main.spawns[i].position = new Vector3(30 * (i % 2), 0, 30 * (i / 2));
		}
		// Indexes 0..2 match the soundNumber values that Parts gives weapons and bullets.
		main.soundsWeapon = Many<AudioSource>("soundWeapon", 3, null);
		main.soundsBullet = Many<AudioSource>("soundBullet", 3, null);
		main.trImgs = Array.ConvertAll(Many<Image>("RadarMark", 4, canvas), i => i.transform);
		main.trimgd0 = Make<Transform>("RadarCentre", canvas);
		main.trimgd1 = Make<Transform>("RadarEdge", canvas);
		// RadarCentre stays at the origin, so the two radar points are 100 units apart along x.
		main.trimgd1.position = new Vector3(100, 0, 0);
		main.bases = new[] { new GameObject("Base") };
		main.goTextBonusXP = Make<Text>("TextBonusXP", canvas).gameObject;
		main.goTextBonusXP.AddComponent<HideByTimer>().timer = 2;
		main.goTextBonusXP.SetActive(false);
		main.playersStatText = Many<Text>("PlayerName", 4, canvas);
		main.playersStatTextKills = Many<Text>("PlayerKills", 4, canvas);
		main.simpleSwipe = Make<SimpleSwipe>("Swipe", canvas);
		Fill(main, canvas);
		Make<Radar>("Radar", canvas).tr = camera.transform;

		DemoRPGMovement hud = Make<DemoRPGMovement>("Network");
		hud.gameObject.AddComponent<ShowStatusWhenConnecting>();
		Fill(hud, canvas);
		// One slot each, matching the single PlayerController.Weapon given in Mech().
		hud.imgsWeapon = Many<Image>("WeaponIcon", 1, canvas);
		hud.imgsWeaponButton = Many<Image>("WeaponButton", 1, canvas);
		hud.imgsWeaponIndicator = Many<Image>("WeaponAmmo", 1, canvas);
		hud.textWeaponIndicator = Many<Text>("WeaponClip", 1, canvas);
		hud.imgsWeaponIndicatorRecharge = Many<Image>("WeaponRecharge", 1, canvas);
		hud.smoothFollow = follow;
		SinglePlayerMode single = Make<SinglePlayerMode>("SinglePlayerMode");
		single.phtn = hud;
		single.bot = Mech();
		PhotonNetwork.Prefabs["Player"] = single.bot;

		Init init = Make<Init>("Init");
		init.gameObject.AddComponent<EnableMeshCollider>().timeDelay = 0.5f;
		init.timeDelay = 0.5f;
		init.prefabs.Add(Level());
		Image bar = Make<Image>("LoadingBar", Make<Transform>("LoadingScreen").gameObject);
		bar.type = Image.Type.Filled;
		Make<Text>("LoadingText", bar.transform.parent.gameObject).text = "LOADING";
		// Marking LoadingScreen a prefab takes it, bar and text included, out of the scene,
		// because Engine.InScene checks the root's prefab flag.
		init.loadingScreen = Engine.Prefab(bar.transform.parent.gameObject);
		Make<AddNavMesh>("AddNavMesh");
		Make<FpsCounter>("FpsCounter");
	}

	static T[] Many<T>(string name, int count, GameObject parent) where T : Component
	{
		// Names get the index appended, so Many<Text>("PlayerName", 4, canvas) makes PlayerName0
		// to PlayerName3. A count of 0 gives an empty array.
		T[] all = new T[count];
		for (int i = 0; i < count; i++) all[i] = Make<T>(name + i, parent);
		return all;
	}

	// The mech prefab that SinglePlayerMode clones: parts, HUD slot, bar, and a trigger to take hits.
	static GameObject Mech()
	{
		PlayerController plc = Make<PlayerController>("Player");
		GameObject mech = plc.gameObject;
		mech.tag = "Player";
		// Engine.Triggers counts a touch when centres are closer than the summed radii and one
		// collider is a trigger. It skips pairs under one root, so the mech's own parts never hit
		// this hull.
		Collider hull = mech.AddComponent<Collider>();
		hull.isTrigger = true;
		hull.radius = 1.5f;
		mech.AddComponent<NavMeshAgent>();
		mech.AddComponent<PhotonView>();
		mech.AddComponent<MechLerp>();
		Parts(out plc.mechLegs, out plc.mechBodies, out plc.mechWeapons);
		GameObject leg = Make<MechLeg>("Leg", mech).gameObject;
		plc.trBody = Make<MechBody>("Body", leg).transform;
		plc.trBody.localPosition = new Vector3(0, 1, 0);
		MechWeapon weapon = Make<MechWeapon>("Weapon", plc.trBody.gameObject);
		weapon.bulletPlace = Make<Transform>("BulletPlace", weapon.gameObject);
		weapon.bulletPlace.localPosition = new Vector3(0, 0, 2);
		plc.weapons = new[] { new PlayerController.Weapon() };
		plc.fx = Make<Transform>("fx", mech).gameObject;
		plc.flame = Make<Transform>("flame", mech).gameObject;
		plc.flame.SetActive(false);
		AlignMechName bar = Make<AlignMechName>("Bar", mech);
		Fill(bar, bar.gameObject);
		bar.Arm = bar.gameObject.AddComponent<MeshRenderer>();
		bar.mats = new[] { new Material("armour"), new Material("no armour") };
		return Engine.Prefab(mech);
	}

	// The level prefab that Init clones child by child: two walls' colliders start off, a trigger opens two
	// doors, and the Optimizer, last, keeps the far tree off.
	static GameObject Level()
	{
		GameObject level = new GameObject("Level");
		for (int i = 0; i < 4; i++)
		{
			MeshCollider wall = Make<MeshCollider>("Wall" + i, level);
			// Walls 0 and 1 sit at x = -40 and walls 2 and 3 at x = 70, with odd ones 40 further
			// along z: (-40,0,0), (-40,0,40), (70,0,0), (70,0,40). Only the even walls start
			// enabled.
			wall.transform.localPosition = new Vector3(i < 2 ? -40 : 70, 0, 40 * (i % 2));
			wall.radius = 5;
			wall.enabled = i % 2 == 0;
		}
		DoorManager doors = Make<DoorManager>("Doors", level);
		Collider gate = doors.gameObject.AddComponent<Collider>();
		gate.isTrigger = true;
		gate.radius = 2;
		doors.door1 = Make<Door>("DoorLeft", doors.gameObject);
		doors.door2 = Make<Door>("DoorRight", doors.gameObject);
		// Only the right door gets an offset, 3 units toward -x.
		doors.transform.localPosition = new Vector3(0, 0, 15);
		doors.door2.offset = new Vector3(-3, 0, 0);
		for (int i = 0; i < 2; i++)
		{
			Transform tree = Make<Transform>("Tree" + i, level);
			tree.gameObject.tag = "Tree";
			// Tree0 sits at the level origin and Tree1 150 units along z.
			tree.localPosition = new Vector3(0, 0, 150 * i);
		}
		Make<Optimizer>("Optimizer", level);
		return Engine.Prefab(level);
	}
}
