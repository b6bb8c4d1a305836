/*
 * Drives whole battles of the game through the Host and Engine helpers and checks what the player
 * sees and what is saved: loading, the spawning of the main mech and the bots, movement and fire,
 * damage and kills, the round clock, pause, win and menu buttons, the scoreboard, the radar and
 * the camera. Each test starts from Host.Fresh or Host.Battle and advances time with Engine.Frame,
 * Engine.Frames and Host.Until. It then reads object state, PlayerPrefs keys and the Engine.Log
 * lines written for sounds, ads and analytics. Several tests end by requiring that Engine.Errors
 * is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
	[Fact]
	public void InitLoadsTheLevelUnderTheBarThenTheTimerStarts()
	{
		Host.Fresh();
		// The mode is saved before Host.Open so that it is already in place when the Game scene
		// loads.
		PlayerPrefs.SetInt("gameMode", 1);
		Host.Open("Game");
		// Time is frozen right after opening while loading runs; timeScale returning to 1,
		// together with gm.needtostart, marks the end of loading.
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("NavMesh"));
		Image bar = Host.Find<Image>("LoadingBar");
		// Host.Until steps frame by frame, so the bar has to fill over several frames rather than
		// all at once.
		Host.Until(() => bar.fillAmount > 0);
		Host.Until(() => Main.Instance.gm.needtostart);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("LoadingScreen(Clone)"));
		// Level must hold 8 children once loading ends, and its MeshColliders may still be off at
		// that point, so the test waits for all of them to become enabled.
		Assert.Equal(8, GameObject.Find("Level").transform.childCount);
		MeshCollider[] walls = GameObject.Find("Level").GetComponentsInChildren<MeshCollider>();
		Host.Until(() => walls.All(w => w.enabled));
		// No Init component may remain after loading, and no errors may have been logged.
		Assert.Null(Object.FindObjectOfType<Init>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MainMechSpawnsWithItsHudThenBotsWithWeakerParts()
	{
		Host.Fresh();
		// Mode 3 is saved with leg and body index 2 for the player; every bot must then get a leg
		// and body index below 2.
		PlayerPrefs.SetInt("gameMode", 3);
		PlayerPrefs.SetInt("currentLeg", 2);
		PlayerPrefs.SetInt("currentBody", 2);
		Host.Open("Game");
		PlayerController plc = Main.Instance.plc;
		// One frame lets the spawn code run before the player is checked.
		Engine.Frame();
		Assert.True(plc.isMain && plc.isSingleMode);
		Assert.Equal(Main.Instance.spawns[0].position, plc.transform.position);
		Assert.Equal(200, plc.healthMax);
		// The player's health indicator must be the very image held by the DemoRPGMovement on the
		// Network object.
		Assert.Same(Host.Find<DemoRPGMovement>("Network").indicatorHealth, plc.imageIndicatorHealth);
		Assert.False(Main.Instance.bases[0].activeSelf);
		// Bots arrive over time; 700 frames are allowed for three of them, and their playerIds
		// must be exactly 1, 2 and 3.
		Host.Until(() => Host.Bots().Length == 3, 700);
		Engine.Frame();
		Assert.All(Host.Bots(), b => Assert.True(b.m_CurrentLeg < 2 && b.m_CurrentBody < 2 && b.isAlive));
		Assert.Equal(new[] { 1, 2, 3 }, Host.Bots().Select(b => b.playerId).OrderBy(i => i));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BotsComeAgainWhenThePlayerIsAloneAndGoWhenAnotherPlayerIsIn()
	{
		// With this Battle argument one bot arrives, and no second one appears over the next 450
		// frames.
		Main main = Host.Battle(1);
		Host.Until(() => Host.Bots().Length == 1, 500);
		Engine.Frames(450);
		Assert.Single(Host.Bots());
		// Destroying the bot leaves the player alone, and bots must come again, this time two of
		// them.
		foreach (PlayerController bot in Host.Bots()) Object.Destroy(bot.gameObject);
		Engine.Frame();
		Host.Until(() => Host.Bots().Length == 2, 500);
		// A copy of the bot prefab with isBot left unset and playerId 3 counts as another player,
		// and every bot must then leave within 30 frames.
		PlayerController other = Object.Instantiate(Object.FindObjectOfType<SinglePlayerMode>().bot).GetComponent<PlayerController>();
		other.playerId = 3;
		Host.Until(() => Host.Bots().Length == 0, 30);
	}

	[Fact]
	public void MainMechTurnsWalksAndFires()
	{
		Main main = Host.Battle();
		Vector3 from = main.plc.transform.position;
		// A turn input of 1 held for 30 frames must give about 50 degrees of yaw and 4.5 to 5
		// units of travel, so the mech turns and walks at the same time.
		main.SetTurnH(1);
		Engine.Frames(30);
		Assert.InRange(main.plc.transform.eulerAngles.y, 49, 51);
		Assert.InRange(Vector3.Distance(from, main.plc.transform.position), 4.5f, 5f);
		main.SetOnFireBool(true);
		Engine.Frame();
		// The first shot from weapon 0 is a Bullet0 clone with damage 10 and numMechOwner 0, and
		// it plays soundWeapon0, which the AudioSource stub logs as "Sound soundWeapon0".
		Bullet shot = GameObject.Find("Bullet0(Clone)").GetComponent<Bullet>();
		Assert.Equal(10, shot.damage);
		Assert.Equal(0, shot.numMechOwner);
		Assert.Contains("Sound soundWeapon0", Engine.Log);
	}

	[Fact]
	public void ClipEmptiesAtTheFireRateThenRecharges()
	{
		Main main = Host.Battle();
		Text clip = main.plc.weapons[0].textIndicatorWeaponClip;
		main.SetOnFireBool(true);
		// Holding fire for 4 * 9 frames leaves one round of five, so four rounds are spent in 36
		// frames, and the fifth goes within 10 more frames.
		Engine.Frames(4 * 9);
		Assert.Equal("1/5", clip.text);
		Host.Until(() => clip.text == "0/5", 10);
		// Exactly five weapon sounds are logged, one for each round in the clip.
		Assert.Equal(5, Host.Count("Sound soundWeapon0"));
		// The empty clip stays at 0/5 for 55 more frames and then refills to 5/5 within another
		// 10.
		Engine.Frames(55);
		Assert.Equal("0/5", clip.text);
		Host.Until(() => clip.text == "5/5", 10);
	}

	[Fact]
	public void HitsCostArmourThenHealthAndAKillIsPaid()
	{
		Main main = Host.Battle();
		Host.Until(() => Host.Bots().Length == 1, 500);
		Engine.Frame();
		PlayerController bot = Host.Bots()[0];
		// A Text with a TextXp set to count kills is built by hand so the test can read the kill
		// total it shows.
		Text killsText = new GameObject("Kills").AddComponent<Text>();
		killsText.gameObject.AddComponent<TextXp>().isKills = true;
		// Armour is spent before health: the first hit of 60 takes armour from 100 to 40 and
		// leaves health at 100, and the bullet is gone after hitting.
		Host.Shoot(bot, 0, 60);
		Assert.Equal(40, bot.armor);
		Assert.Equal(100, bot.health);
		Assert.Null(GameObject.Find("Bullet0(Clone)"));
		// The second 60 takes the last 40 of armour and 20 of health, so health falls from 100 to
		// 80.
		Host.Shoot(bot, 0, 60);
		Assert.Equal(0, bot.armor);
		Assert.Equal(80, bot.health);
		// The bar above the bot shows health as a fraction, so 80 of 100 reads as 0.8.
		Assert.Equal(0.8f, bot.GetComponentInChildren<AlignMechName>().health.fillAmount);
		// Two hits of 100 finish the bot; the kill is counted on the player, in the game manager
		// and in the saved kills key, and it pays 100 XP with the bonus text shown.
		Host.Shoot(bot, 0, 100);
		Host.Shoot(bot, 0, 100);
		Assert.False(bot.isAlive);
		Assert.True(bot.flame.activeSelf);
		Assert.Equal(1, main.plc.localKills);
		Assert.Equal(1, main.gm.kills);
		Assert.Equal(1, PlayerPrefs.GetInt("kills"));
		Assert.Equal(100, main.gm.xp);
		Assert.Equal("+100 XP", main.textBonusXP.text);
		Assert.True(main.goTextBonusXP.activeSelf);
		// After 91 more frames the dead bot is gone and the kills text reads 1.
		Engine.Frames(91);
		Assert.Empty(Host.Bots());
		Assert.Equal("1", killsText.text);
		main.gm.ButtonMainMenu();
		// The menu must load within 2 frames, and TextKills shows the saved total one frame after
		// that.
		Host.Until(() => Engine.Scene == "Menu", 2);
		Engine.Frame();
		Assert.Equal("1", Host.Find<Text>("TextKills").text);
	}

	[Fact]
	public void BotWalksToTheNearestMechAndFiresWithinReach()
	{
		Main main = Host.Battle();
		// The player is switched off so that it stays in place, and the bot starts more than 10
		// units away.
		main.plc.enabled = false;
		Host.Until(() => Host.Bots().Length == 1, 500);
		Engine.Frame();
		PlayerController bot = Host.Bots()[0];
		float far = Vector3.Distance(bot.transform.position, main.plc.transform.position);
		Assert.False(bot.isFireBool);
		// The bot may fire only once it is within 10 units, and its shots must cut into the
		// player's armour within 30 frames.
		Host.Until(() => bot.isFireBool, 200);
		Assert.InRange(Vector3.Distance(bot.transform.position, main.plc.transform.position), 0, 10);
		Assert.True(far > 10);
		Host.Until(() => main.plc.armor < 100, 30);
	}

	[Fact]
	public void OwnBulletsPassThrough()
	{
		Main main = Host.Battle();
		// A shot with number 0, the number carried by the main mech's own bullets, must leave the
		// main mech's armour untouched at 100.
		Host.Shoot(main.plc, 0, 60);
		Assert.Equal(100, main.plc.armor);
	}

	[Fact]
	public void MainMechDiesAndRespawns()
	{
		Main main = Host.Battle();
		main.plc.transform.position = new Vector3(5, 0, 5);
		// One 500 damage shot with number 2 kills the main mech and opens the lose, players and
		// respawn popups.
		Host.Shoot(main.plc, 2, 500);
		Assert.False(main.plc.isAlive);
		Assert.True(main.gm.PopupLose.activeSelf && main.gm.PopupPlayers.activeSelf && main.gm.RespButton.activeSelf);
		// RespawnPlayer followed by one frame restores health to 100, puts out the flame and hides
		// the popups; the respawn button is checked through activeInHierarchy.
		main.RespawnPlayer();
		Engine.Frame();
		Assert.True(main.plc.isAlive);
		Assert.Equal(100, main.plc.health);
		Assert.False(main.plc.flame.activeSelf);
		Assert.False(main.gm.PopupLose.activeSelf);
		Assert.False(main.gm.RespButton.activeInHierarchy);
	}

	[Fact]
	public void RoundRunsOutLosesThenReturnsToTheMenu()
	{
		Main main = Host.Battle();
		Engine.Frame();
		// After one frame the clock reads 4:59, so the round is given five minutes.
		Assert.Equal(4, main.min);
		Assert.Equal(59, main.sec);
		main.gm.scores = 150;
		main.gm.xp = 70;
		// Setting the clock to 0:01 ends the round within 60 frames, and the scores and xp set
		// just before are saved, shown and logged as an analytics event.
		main.min = 0;
		main.sec = 1;
		Host.Until(() => main.gm.RespTextScores.text == "ROUND IS OVER", 60);
		Assert.Equal(150, PlayerPrefs.GetInt("scores"));
		Assert.Equal("+70", main.txtXpOnCurrentBattle.text);
		Assert.Contains("Analytics event Lose: Kills=0, xp=70, gold=150", Engine.Log);
		Assert.False(main.plc.enabled);
		// GBNHZloseinmenu is 1 while the lose screen waits and is back to 0 once the menu has
		// loaded.
		Assert.Equal(1, PlayerPrefs.GetInt("GBNHZloseinmenu"));
		// The scene is still Game 119 frames after the round ends and is Menu two frames later,
		// where the MenuManager shows the saved 150 scores.
		Engine.Frames(119);
		Assert.Equal("Game", Engine.Scene);
		Engine.Frames(2);
		Assert.Equal("Menu", Engine.Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("GBNHZloseinmenu"));
		Assert.Equal(150, Object.FindObjectOfType<MenuManager>().scores);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TimerRollsOverTheMinute()
	{
		Main main = Host.Battle();
		main.min = 2;
		main.sec = 2;
		// With milsec at 0.02 one frame takes sec from 2 to 1, and one second later the clock has
		// rolled over from 2:01 to 1:59, shown as "01.59".
		main.milsec = 0.02f;
		Engine.Frame();
		Assert.Equal(2, main.min);
		Assert.Equal(1, main.sec);
		Engine.Frames(30);
		Assert.Equal(1, main.min);
		Assert.Equal(59, main.sec);
		Assert.StartsWith("Time left  : 01.59", main.gm.timer.text);
	}

	[Fact]
	public void PauseShowsAndHidesItsPopupsAndCountsForAds()
	{
		Main main = Host.Battle();
		main.gm.ButtonPause(true);
		Assert.True(main.gm.PopupPause.activeSelf && main.gm.PopupPlayers.activeSelf);
		main.gm.ButtonPause(false);
		Assert.False(main.gm.PopupPause.activeSelf || main.gm.PopupPlayers.activeSelf);
		// Three PauseAds calls take the GBNHZP counter to 3 but log only one interstitial ad.
		int ads = Host.Count("Ad HZInterstitialAd shown");
		main.PauseAds();
		main.PauseAds();
		main.PauseAds();
		Assert.Equal(3, PlayerPrefs.GetInt("GBNHZP"));
		Assert.Equal(ads + 1, Host.Count("Ad HZInterstitialAd shown"));
	}

	[Fact]
	public void WinShowsStarsByScoreAndKeepsTheBest()
	{
		Main main = Host.Battle();
		// With a saved best of 150 and level 2, a win with 250 saves 250, freezes time, opens the
		// win popup and lights two stars, which are saved as levelStars2 = 2.
		PlayerPrefs.SetInt("levelCurrent", 2);
		PlayerPrefs.SetInt("scores", 150);
		main.gm.scores = 250;
		main.gm.Win();
		Assert.Equal(250, PlayerPrefs.GetInt("scores"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(main.gm.PopupWin.activeSelf);
		Assert.True(main.gm.StarsEnabled[1].activeSelf);
		Assert.False(main.gm.StarsEnabled[2].activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("levelStars2"));
		// A win with 100 shows the second star as disabled but keeps the saved 2, and a win with
		// 300 raises it to 3.
		main.gm.scores = 100;
		main.gm.Win();
		Assert.True(main.gm.StarsDisabled[1].activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("levelStars2"));
		main.gm.scores = 300;
		main.gm.Win();
		Assert.Equal(3, PlayerPrefs.GetInt("levelStars2"));
	}

	[Fact]
	public void RoundButtonsRestartAdvanceWithinTheCapAndLeave()
	{
		Main main = Host.Battle();
		main.gm.SoundPlay("soundClick");
		Assert.Contains("Sound soundClick", Engine.Log);
		// With levelMax 2, ButtonNextLevel keeps levelCurrent at 2 when it is already 2 and raises
		// it from 1 to 2, so it never passes the cap.
		PlayerPrefs.SetInt("levelMax", 2);
		PlayerPrefs.SetInt("levelCurrent", 2);
		main.gm.ButtonNextLevel();
		Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
		PlayerPrefs.SetInt("levelCurrent", 1);
		main.gm.ButtonNextLevel();
		Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
		main.gm.scores = 40;
		// ButtonRestart saves the round's 40 scores and reloads Game by the end of the frame,
		// which gives a new Main.Instance.
		main.gm.ButtonRestart();
		Engine.EndOfFrame();
		Assert.Equal(40, PlayerPrefs.GetInt("scores"));
		Assert.Equal("Game", Engine.Scene);
		Assert.NotSame(main, Main.Instance);
		int shown = Host.Count("Ad HZInterstitialAd shown");
		// Going back to the menu here logs one interstitial ad, but after the next Host.Open going
		// back logs none, and GBNHZlose then reads 2.
		Main.Instance.gm.ButtonMainMenu();
		Assert.Equal(shown + 1, Host.Count("Ad HZInterstitialAd shown"));
		Engine.EndOfFrame();
		Assert.Equal("Menu", Engine.Scene);
		Host.Open("Game");
		shown = Host.Count("Ad HZInterstitialAd shown");
		Main.Instance.gm.ButtonMainMenu();
		Assert.Equal(shown, Host.Count("Ad HZInterstitialAd shown"));
		Assert.Equal(2, PlayerPrefs.GetInt("GBNHZlose"));
	}

	[Fact]
	public void ScoreboardAndRadarFollowTheMechs()
	{
		Main main = Host.Battle();
		Host.Until(() => Host.Bots().Length == 1, 500);
		PlayerController bot = Host.Bots()[0];
		// After 21 frames the scoreboard rows read "Ace [YOU]" for the player and the bot's
		// mechName.
		Engine.Frames(21);
		Assert.Equal("Ace [YOU]", main.playersStatText[0].text);
		Assert.Equal(bot.mechName, main.playersStatText[1].text);
		bot.enabled = false;
		// With the bot switched off and placed 10 units along x and -4 along z from the player,
		// its radar dot sits at (10, -4, 0) from the player's dot, so world x and z become radar x
		// and y one to one.
		bot.transform.position = main.plc.transform.position + new Vector3(10, 0, -4);
		Engine.Frame();
		Assert.Equal(new Vector3(10, -4, 0), main.trImgs[1].position - main.trImgs[0].position);
		// At 200 units away the bot's dot is hidden with alpha 0 and laid over the player's dot.
		bot.transform.position = main.plc.transform.position + new Vector3(200, 0, 0);
		Engine.Frame();
		Assert.Equal(0, main.imgsRadar[1].color.a);
		Assert.Equal(main.trImgs[0].position, main.trImgs[1].position);
		Transform camera = GameObject.Find("Main Camera").transform;
		// The radar's z angle plus the camera's yaw must be 0 modulo 360, so the radar turns
		// opposite to the camera.
		Assert.InRange(Mathf.Repeat(Host.Find<Radar>("Radar").transform.eulerAngles.z + camera.eulerAngles.y, 360), 0, 0.01f);
	}

	[Fact]
	public void ABotLeavingAGapInTheSlotsKeepsTheOthersInPlace()
	{
		Main main = Host.Battle(2);
		Host.Until(() => Host.Bots().Length == 2, 500);
		Engine.Frame();
		// Removing the bot with id 1 leaves a gap: the other bot stays in row 2, slot 1's radar
		// dot is hidden, and a new bot takes the free id 1.
		Object.Destroy(Host.Bots().Single(b => b.playerId == 1).gameObject);
		Engine.Frames(22);
		Assert.Equal(Host.Bots()[0].mechName, main.playersStatText[2].text);
		Assert.Equal(0, main.imgsRadar[1].color.a);
		Assert.Empty(Engine.Errors);
		Object.Instantiate(Object.FindObjectOfType<SinglePlayerMode>().bot).GetComponent<PlayerController>().isBot = true;
		Engine.Frame();
		Assert.Equal(new[] { 1, 2 }, Host.Bots().Select(b => b.playerId).OrderBy(i => i));
	}

	[Fact]
	public void BarsShowOnOtherMechsAndNotOnTheMainOne()
	{
		Main main = Host.Battle();
		Host.Until(() => Host.Bots().Length == 1, 500);
		Engine.Frame();
		// The main mech carries no AlignMechName bar; a bot's bar empties its armour and switches
		// to mats[1] after a hit of 100.
		Assert.Null(main.plc.GetComponentInChildren<AlignMechName>());
		AlignMechName bar = Host.Bots()[0].GetComponentInChildren<AlignMechName>();
		Host.Shoot(Host.Bots()[0], 0, 100);
		Assert.Same(bar.mats[1], bar.Arm.material);
		Assert.Equal(0, bar.armor.fillAmount);
	}

	[Fact]
	public void CameraFollowsTheMainBodyAndShakes()
	{
		Main main = Host.Battle();
		// After 31 frames SmoothFollow targets the main mech's body, and 60 frames later it
		// stands, measured on the ground plane, within 1 unit of a point 10 units behind it.
		Engine.Frames(31);
		SmoothFollow follow = main.smoothFollow;
		Assert.Same(main.plc.trBody, follow.target);
		Engine.Frames(60);
		Vector3 behind = main.plc.trBody.position - main.plc.trBody.forward * 10;
		Assert.True(Vector3.Distance(new Vector3(behind.x, 0, behind.z), new Vector3(follow.transform.position.x, 0, follow.transform.position.z)) < 1);
		main.plc.enabled = false;
		Engine.Frames(300);
		Vector3 steady = follow.transform.position;
		// With the player off for 300 frames the camera has settled; a one second shake moves it,
		// and 31 frames later x and z are back to within 3 decimals.
		follow.StartNoise(1);
		Engine.Frame();
		Assert.NotEqual(steady, follow.transform.position);
		Engine.Frames(31);
		Assert.Equal(steady.x, follow.transform.position.x, 3);
		Assert.Equal(steady.z, follow.transform.position.z, 3);
	}
}
