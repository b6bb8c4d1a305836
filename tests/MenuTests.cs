/*
 * Drives the menu scene through MenuManager's button handlers and checks both the UI and the
 * PlayerPrefs keys those handlers write. Host.Menu opens the menu with an optional starting score
 * that the shop tests spend from, while Host.Fresh and Host.Open let a test seed prefs before the
 * scene loads. Scene requests take effect only after Engine.EndOfFrame, and per-frame updates only
 * after Engine.Frame or Engine.Frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartOpensTheLevelListAndALevelLoadsTheGame()
	{
		MenuManager mm = Host.Menu();
		mm.btnStart();
		Assert.True(mm.PopupLevels.activeSelf);
		Assert.False(mm.PopupMainMenu.activeSelf);
		// On fresh prefs only the first of the six level buttons is numbered, and the second is
		// blank and disabled.
		Assert.Equal(6, mm.LevelButtons.Length);
		Assert.Equal("1", mm.LevelButtons[0].TextLevelNumber.text);
		Assert.Equal("", mm.LevelButtons[1].TextLevelNumber.text);
		Assert.False(mm.LevelButtons[1].GetComponent<Button>().enabled);
		mm.btnLevel(1);
		// btnLevel saves levelCurrent at once, but the Game request lands only at end of frame.
		Engine.EndOfFrame();
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
		Assert.True(Host.Requested("Game"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelButtonLoadsItsLevel()
	{
		MenuManager mm = Host.Menu();
		mm.LevelButtons[0].LoadLevel();
		Engine.EndOfFrame();
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
		Assert.True(Host.Requested("Game"));
	}

	[Fact]
	public void WithOneLevelStartGoesStraightToTheGame()
	{
		MenuManager mm = Host.Menu();
		// With levelMax at 1, btnStart skips the level list and picks level 1 directly.
		PlayerPrefs.SetInt("levelMax", 1);
		mm.btnStart();
		Engine.EndOfFrame();
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
		Assert.True(Host.Requested("Game"));
	}

	[Fact]
	public void ClearedLevelsOpenTheNextOnTheNextMenuLoad()
	{
		Host.Fresh();
		// Level 1 is cleared and level 2 is locked at -1, so the menu load opens level 2 at 0
		// stars, keeps level 3 at -1 and creates no seventh key.
		PlayerPrefs.SetInt("levelStars1", 3);
		PlayerPrefs.SetInt("levelStars2", -1);
		PlayerPrefs.SetInt("levelStars6", 2);
		Host.Open("Menu");
		MenuManager mm = Object.FindObjectOfType<MenuManager>();
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars2"));
		Assert.Equal(-1, PlayerPrefs.GetInt("levelStars3"));
		Assert.False(PlayerPrefs.HasKey("levelStars7"));
		Assert.Equal("2", mm.LevelButtons[1].TextLevelNumber.text);
		Assert.True(mm.LevelButtons[0].StarsOpened[2].activeSelf);
		Assert.False(mm.LevelButtons[1].StarsOpened[0].activeSelf);
	}

	[Fact]
	public void SoundChoiceHoldsThroughABattleAndBack()
	{
		MenuManager mm = Host.Menu();
		mm.btnSoundOnOff();
		// Muting writes sound = 0, shows the SoundEnabled sprite and disables the listener, and
		// both the Game scene and a reloaded menu keep that choice.
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Same(mm.SoundEnabled, mm.ImageSoundButton.sprite);
		Assert.False(mm.CameraAudioListener.enabled);
		Host.Open("Game");
		Assert.False(Object.FindObjectOfType<GameManager>().CameraAudioListener.enabled);
		Host.Open("Menu");
		mm = Object.FindObjectOfType<MenuManager>();
		Assert.False(mm.CameraAudioListener.enabled);
		mm.btnSoundOnOff();
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Same(mm.SoundDisabled, mm.ImageSoundButton.sprite);
		Assert.True(mm.CameraAudioListener.enabled);
	}

	[Fact]
	public void BodyIsSelectedBoughtThenEquipped()
	{
		MenuManager mm = Host.Menu(1000);
		// Selecting an unowned body only previews it: 600 fits in 1000, so the button turns green,
		// but currentBody stays 0.
		mm.ButtonBuyBody(1);
		Assert.Equal("Body 1", mm.textBodyName.text);
		Assert.Equal("600", mm.textBodyCost.text);
		Assert.Same(mm.spriteGreen, mm.imgButtonBuyBody.sprite);
		Assert.Equal(0, mm.currentBody);
		// Buying leaves 1000 - 600 = 400, and a second select of the now owned body equips it.
		mm.ButtonOnlyBuyBody();
		Assert.Equal(400, PlayerPrefs.GetInt("scores"));
		Assert.Equal(1, PlayerPrefs.GetInt("bMechBodies1"));
		Assert.False(mm.imgButtonBuyBody.gameObject.activeSelf);
		mm.ButtonBuyBody(1);
		Assert.Equal(1, PlayerPrefs.GetInt("currentBody"));
		Assert.Same(mm.classMechBodies[1].sprite, mm.imgCurrentBody.sprite);
		Assert.Equal(mm.colorShopButtonSelected.g, mm.buttonsShopBodyImage[1].color.g);
		Assert.Equal("150", mm.textFirstUpg.text);
	}

	[Fact]
	public void LegIsBoughtThenEquipped()
	{
		MenuManager mm = Host.Menu(1000);
		// Leg 2 costs the whole 1000, leaving 0.
		mm.ButtonBuyLeg(2);
		Assert.Equal("1000", mm.textLegCost.text);
		mm.ButtonOnlyBuyLeg();
		Assert.Equal(0, PlayerPrefs.GetInt("scores"));
		mm.ButtonBuyLeg(2);
		Assert.Equal(2, PlayerPrefs.GetInt("currentLeg"));
		Assert.Equal("7", mm.textThridUpg.text);
	}

	[Fact]
	public void WeaponIsBoughtAndEquippedInSlotOne()
	{
		MenuManager mm = Host.Menu(1000);
		// Slot 1 appears as index 0 in the keys, and buying a weapon equips it at once: 1000 - 700
		// = 300.
		mm.SetWeaponSlot(1);
		mm.ButtonBuyWeapon(1);
		Assert.Equal("700", mm.textWeaponCost.text);
		Assert.Equal(0, PlayerPrefs.GetInt("currentWeapons0"));
		mm.ButtonOnlyBuyWeapon();
		Assert.Equal(300, PlayerPrefs.GetInt("scores"));
		Assert.Equal(1, PlayerPrefs.GetInt("bMechWeapons01"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentWeapons0"));
		Assert.Equal("20", mm.textFourthUpg.text);
	}

	[Fact]
	public void PurchasesAreRefusedWhenScoresFallShort()
	{
		// 500 is short of the 600 body, the 1000 leg, the 700 weapon and the tank two steps along,
		// so nothing is bought.
		MenuManager mm = Host.Menu(500);
		mm.ButtonBuyBody(1);
		Assert.Same(mm.spriteRed, mm.imgButtonBuyBody.sprite);
		mm.ButtonOnlyBuyBody();
		mm.ButtonBuyLeg(2);
		mm.ButtonOnlyBuyLeg();
		mm.ButtonBuyWeapon(1);
		mm.ButtonOnlyBuyWeapon();
		mm.Arrow(1);
		mm.Arrow(1);
		mm.ButtonBuyTank();
		Assert.Equal(500, PlayerPrefs.GetInt("scores"));
		Assert.Equal(0, PlayerPrefs.GetInt("bMechBodies1") + PlayerPrefs.GetInt("bMechLegs2") + PlayerPrefs.GetInt("bMechWeapons01") + PlayerPrefs.GetInt("bTanks2"));
	}

	[Fact]
	public void TankArrowsStepWithinBoundsAndTheTankIsBought()
	{
		MenuManager mm = Host.Menu(1000);
		// Arrow is clamped: a step back from 0 stays at 0, and two steps forward from 1 stop at 2.
		mm.Arrow(-1);
		Assert.Equal(0, mm.currentTank);
		mm.Arrow(1);
		// The leg preview appears only after a frame, and Play stays hidden until the tank is
		// owned.
		Engine.Frame();
		Assert.Equal("Leg1(Clone)", mm.currentMechLeg.name);
		Assert.Equal("BUY FOR 500", mm.btnBuyTank.GetComponentInChildren<Text>().text);
		Assert.False(mm.btnPlay.gameObject.activeSelf);
		// Buying spends 1000 - 500 = 500.
		mm.ButtonBuyTank();
		Engine.Frame();
		Assert.Equal(500, PlayerPrefs.GetInt("scores"));
		Assert.Equal(1, PlayerPrefs.GetInt("bTanks1"));
		Assert.True(mm.btnPlay.gameObject.activeSelf);
		mm.Arrow(1);
		mm.Arrow(1);
		Assert.Equal(2, mm.currentTank);
	}

	[Fact]
	public void NameIsSavedAndReadBackOnTheNextMenuLoad()
	{
		MenuManager mm = Host.Menu();
		mm.inputField.text = "Ace";
		mm.SaveName();
		// The reloaded menu must read the name back from prefs.
		mm.LoadLevel("Menu");
		Engine.Frame();
		Assert.Equal("Ace", Object.FindObjectOfType<MenuManager>().inputField.text);
	}

	[Fact]
	public void EmptyNameBecomesTankAndFourDigitsAndEquipmentIsSaved()
	{
		MenuManager mm = Host.Menu();
		mm.inputField.text = "  ";
		// A blank name becomes Tank plus four digits, and equipment such as currentTank is saved
		// too; a later CheckName keeps the saved name.
		mm.CheckName();
		Assert.Matches("^Tank[0-9]{4}$", PlayerPrefs.GetString("mechname"));
		Assert.True(PlayerPrefs.HasKey("currentTank"));
		mm.inputField.text = "Ace";
		mm.CheckName();
		Assert.NotEqual("Ace", PlayerPrefs.GetString("mechname"));
	}

	[Fact]
	public void ModeIsSaved()
	{
		Host.Menu().SetMode(2);
		Assert.Equal(2, PlayerPrefs.GetInt("gameMode"));
	}

	[Fact]
	public void CameraGlidesToItsPositionAndStops()
	{
		MenuManager mm = Host.Menu();
		mm.SetCameraPos(2);
		// After 200 frames the camera is within 0.2 of cameraPos[2], and ten more frames must not
		// move it.
		Engine.Frames(200);
		Vector3 at = mm.CameraMain.transform.position;
		Assert.True(Vector3.Distance(at, mm.cameraPos[2].transform.position) < 0.2f);
		Engine.Frames(10);
		Assert.Equal(at, mm.CameraMain.transform.position);
	}

	[Fact]
	public void LockUpdatesEnableTheButtonsAndHideTheLocks()
	{
		MenuManager mm = Host.Menu();
		mm.UpdateBodyButtonsByLegs();
		mm.UpdateLegsButtonsByBody();
		Assert.True(mm.gosButtonsBody[2].GetComponent<Button>().interactable);
		Assert.True(mm.gosButtonsLegs[2].GetComponent<Button>().interactable);
		Assert.False(mm.gosLockBody[2].activeSelf);
		Assert.False(mm.gosLockLeg[0].activeSelf);
	}

	[Fact]
	public void LinksQuitAndLoadingByName()
	{
		MenuManager mm = Host.Menu();
		mm.OpenGameURL("https://games.example/page");
		// SendMessage makes btnMoreGames open its own link, and the engine log records each
		// OpenURL call.
		GameObject.Find("btnMoreGames").SendMessage("OpenUrl");
		Assert.Contains("OpenURL https://games.example/page", Engine.Log);
		Assert.Contains("OpenURL https://games.example/more", Engine.Log);
		mm.LoadLevel("Loading");
		Engine.EndOfFrame();
		Assert.Equal("Loading", Engine.Scene);
		mm.btnQuit();
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void ScoreXpAndKillTextsFollowTheMenu()
	{
		MenuManager mm = Host.Menu();
		mm.scores = 12; mm.xp = 34; mm.kills = 5;
		// The texts refresh from the fields during a frame.
		Engine.Frame();
		Assert.Equal("12", Host.Find<Text>("TextScores").text);
		Assert.Equal("34", Host.Find<Text>("TextXp").text);
		Assert.Equal("5", Host.Find<Text>("TextKills").text);
	}

	[Fact]
	public void InterstitialShowsAfterASecondThenEveryInterval()
	{
		Host.Menu();
		// 40 frames bring the first interstitial, and 120 * 30 more frames bring exactly one more.
		Engine.Frames(40);
		Assert.Equal(1, Host.Count("Ad HZInterstitialAd shown"));
		Engine.Frames(120 * 30);
		Assert.Equal(2, Host.Count("Ad HZInterstitialAd shown"));
	}

	[Fact]
	public void EverySecondEquipShowsAnAdWithACooldown()
	{
		MenuManager mm = Host.Menu(5000);
		Engine.Frames(40);
		// The first call shows an ad and sets a 30 cooldown, and the second only sets GBNHZshop.
		mm.ShowAdsInMag();
		Assert.Equal(2, Host.Count("Ad HZInterstitialAd shown"));
		Assert.Equal(30, mm.timerAds);
		mm.ShowAdsInMag();
		Assert.Equal(1, PlayerPrefs.GetInt("GBNHZshop"));
		// Just past 30 * 30 frames, the third call clears the flag without an ad and the fourth
		// shows one.
		Engine.Frames(30 * 30 + 1);
		mm.ShowAdsInMag();
		Assert.Equal(0, PlayerPrefs.GetInt("GBNHZshop"));
		mm.ShowAdsInMag();
		Assert.Equal(3, Host.Count("Ad HZInterstitialAd shown"));
	}

	[Fact]
	public void ALostRoundShowsAnAdOnTheNextMenuLoad()
	{
		Host.Fresh();
		// The lost-round flag yields one ad on the next menu load and is then cleared.
		PlayerPrefs.SetInt("GBNHZloseinmenu", 1);
		Host.Open("Menu");
		Assert.Equal(1, Host.Count("Ad HZInterstitialAd shown"));
		Assert.Equal(0, PlayerPrefs.GetInt("GBNHZloseinmenu"));
	}

	[Fact]
	public void RewardedAdGivesTwoHundredScores()
	{
		MenuManager mm = Host.Menu(100);
		Button button = Host.Find<Button>("btnReward");
		// When the reward ends, 100 + 200 = 300 is saved, the button is re-enabled, time scale and
		// volume are back at 1 and the helper object is gone.
		button.SendMessage("ShowReward");
		Assert.False(button.interactable);
		Engine.Frames(60);
		Assert.Equal(300, mm.scores);
		Assert.Equal(300, PlayerPrefs.GetInt("scores"));
		Assert.True(button.interactable);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.Null(GameObject.Find("GBNHZshowReward"));
	}
}
