// The Menu scene: MenuManager on CanvasMenu with its shop, level buttons, shown mech, camera and ads.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Menu()
	{
		Make<GBNHZshow>("GBNHZshow");
		Camera camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 1, -10);
		camera.gameObject.AddComponent<AudioListener>();

		// MenuManager sits on the canvas itself, so Fill(mm, canvas) puts its new objects directly
		// under the manager's own object.
		GameObject canvas = Make<Canvas>("CanvasMenu").gameObject;
		MenuManager mm = canvas.AddComponent<MenuManager>();
		mm.CameraMain = camera;
		mm.CameraAudioListener = camera.GetComponent<AudioListener>();
		mm.cameraPos = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Positions step 5 in x and 1 in y and z: (0,1,-10), (5,2,-9), (10,3,-8). The first is
			// where the camera starts.
			mm.cameraPos[i] = new GameObject("CameraPos" + i);
			mm.cameraPos[i].transform.position = new Vector3(5 * i, 1 + i, -10 + i);
		}
		Parts(out mm.mechLegs, out mm.mechBodies, out mm.mechWeapons);
		mm.PopupLevels = Make<Transform>("PopupLevels", canvas).gameObject;
		mm.PanelLevels = Make<Transform>("PanelLevels", mm.PopupLevels).gameObject;
		LevelButton level = Make<LevelButton>("btnLevel1", mm.PanelLevels);
		Fill(level, level.gameObject);
		level.gameObject.AddComponent<Image>();
		level.gameObject.AddComponent<Button>();
		level.LevelNumber = 1;
		level.StarsOpened = new GameObject[3];
		level.StarsLocked = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			level.StarsOpened[i] = Make<Transform>("StarOpened" + i, level.gameObject).gameObject;
			level.StarsLocked[i] = Make<Transform>("StarLocked" + i, level.gameObject).gameObject;
		}
		mm.LevelButton = level.gameObject;
		// This must precede the lines below, which use objects Fill makes for still-empty fields
		// such as btnBuyTank, ArrowLeft and mechPlace.
		Fill(mm, canvas);
		foreach (GameObject hidden in new[] { mm.PopupLevels, mm.TextLoading, mm.TextLoadingLevel }) hidden.SetActive(false);
		Make<Text>("Text", mm.btnBuyTank.gameObject);
		mm.ArrowLeft.gameObject.AddComponent<Image>();

		// The shown mech is built under mechPlace: the leg, the body under the leg, and one weapon
		// under the body.
		mm.currentMechLeg = Make<MechLeg>("ShownLeg", mm.mechPlace.gameObject).gameObject;
		mm.currentMechBody = Make<MechBody>("ShownBody", mm.currentMechLeg).gameObject;
		mm.currentMechWeapons = new[] { Make<MechWeapon>("ShownWeapon", mm.currentMechBody).gameObject };
		mm.trWeaponPlaces = new Transform[1];

		mm.buttonsShopBodyImage = Buttons("btnBody", canvas);
		mm.buttonsShopLegsImage = Buttons("btnLeg", canvas);
		mm.buttonsShopWeaponsImage = Buttons("btnWeapon", canvas);
		// Both pairs of fields hold the same arrays, so an element changed through one is seen
		// through the other.
		mm.gosButtonsBody = mm.buttonsShopBodyImage;
		mm.gosButtonsLegs = mm.buttonsShopLegsImage;
		mm.gosLockBody = new GameObject[3];
		mm.gosLockLeg = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			mm.gosLockBody[i] = Make<Transform>("LockBody" + i, canvas).gameObject;
			mm.gosLockLeg[i] = Make<Transform>("LockLeg" + i, canvas).gameObject;
		}

		Make<TextScores>("TextScores", canvas).isMenu = true;
		Make<TextXp>("TextXp", canvas).isMenu = true;
		TextXp kills = Make<TextXp>("TextKills", canvas);
		kills.isMenu = kills.isKills = true;
		// The Text components are added by name lookup after the scripts. The build is not
		// finished, so no script here has run Awake yet.
		foreach (string name in new[] { "TextScores", "TextXp", "TextKills" }) GameObject.Find(name).AddComponent<Text>();
		Make<ButtonUrl>("btnMoreGames", canvas).url = "https://games.example/more";
		Make<Button>("btnReward", canvas).gameObject.AddComponent<GBNHZbtnReward>();
	}

	static Image[] Buttons(string name, GameObject parent)
	{
		// Every button starts not interactable, so Program's click command refuses it until a
		// script enables it. Names run from name0 to name2.
		Image[] images = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			images[i] = Make<Image>(name + i, parent);
			Button b = images[i].gameObject.AddComponent<Button>();
			b.interactable = false;
		}
		return images;
	}
}
