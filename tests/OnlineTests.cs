/*
 * Checks the networked battle scene: connecting, room creation and spawning of the local mech,
 * RPCs that act only on the mech whose name they carry, smoothing of remote poses, leaving, and
 * bots filling in when a player is alone. Host.Battle opens a battle, and Rival builds a second
 * player's mech by hand, as PUN would on this client.
 */
using UnityEngine;
using Xunit;

public class OnlineTests
{
	// Player 2's mech as PUN makes it on this client: the prefab, a view that player owns, and its name as
	// the instantiation data.
	static PlayerController Rival()
	{
		GameObject go = Object.Instantiate(PhotonNetwork.Prefabs["Player"], new Vector3(3, 0, 3), Quaternion.identity);
		go.GetComponent<PhotonView>().ownerId = 2;
		go.GetComponent<PhotonView>().instantiationData = new object[] { "Rival" };
		Engine.Frame();
		return go.GetComponent<PlayerController>();
	}

	[Fact]
	public void ConnectsCreatesARoomAndSpawnsTheMechWithItsHud()
	{
		Host.Fresh();
		PlayerPrefs.SetString("mechname", "Ace");
		Host.Open("Game");
		// While connecting, a status label is drawn and no mech exists yet, and the label is gone
		// once the mech has spawned.
		Assert.Contains("Connecting: Connected", Engine.Labels);
		Assert.Null(Main.Instance.plc);
		Host.Until(() => Main.Instance.plc != null, 5);
		Engine.Frame();
		PlayerController plc = Main.Instance.plc;
		Assert.True(PhotonNetwork.inRoom);
		Assert.Equal("Player(Clone)", plc.name);
		// The local mech takes id 0 and the first spawn point.
		Assert.Equal(0, plc.playerId);
		Assert.True(plc.photonView.isMine && plc.isMain && !plc.isSingleMode);
		Assert.Equal(Main.Instance.spawns[0].position, plc.transform.position);
		Assert.Same(Host.Find<DemoRPGMovement>("Network").indicatorShield, plc.imageIndicatorArmor);
		Assert.DoesNotContain(Engine.Labels, l => l.StartsWith("Connecting"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RpcsActOnTheMechTheyName()
	{
		Main main = Host.Battle(0);
		PlayerController rival = Rival();
		// After 21 frames the rival has id 1 and its name in the stats list.
		Engine.Frames(21);
		Assert.Equal(1, rival.playerId);
		Assert.Equal("Rival", main.playersStatText[1].text);
		main.SetOnFireBool(true);
		Assert.True(main.plc.isFireBool);
		Assert.False(rival.isFireBool);
		// Each RPC names its target: those naming Rival change the rival, while SendDeath and
		// SendFire naming Ace leave it alive and firing.
		rival.photonView.RPC("SendFire", PhotonTargets.All, "Rival", true);
		Assert.True(rival.isFireBool);
		rival.photonView.RPC("SendDeath", PhotonTargets.All, "Rival", false);
		Assert.False(rival.isAlive);
		Assert.True(rival.flame.activeSelf);
		rival.photonView.RPC("SendRevive", PhotonTargets.All, "Rival");
		Assert.True(rival.isAlive);
		rival.photonView.RPC("SendDeath", PhotonTargets.All, "Ace", false);
		rival.photonView.RPC("SendFire", PhotonTargets.All, "Ace", false);
		Assert.True(rival.isAlive && rival.isFireBool);
		main.plc.isAlive = false;
		main.RespawnPlayer();
		Assert.True(main.plc.isAlive);
	}

	[Fact]
	public void RemoteMechsGlideToTheSentPoseAndTheLocalOneStays()
	{
		Main main = Host.Battle(0);
		PlayerController rival = Rival();
		rival.enabled = false;
		main.plc.enabled = false;
		Vector3 here = main.plc.transform.position;
		// Both mechs get the same serialized pose: the rival glides to it within four frames, and
		// the local mech ignores it.
		foreach (PlayerController p in new[] { rival, main.plc })
			p.GetComponent<MechLerp>().OnPhotonSerializeView(new PhotonStream(false, new Vector3(10, 0, 20), Quaternion.Euler(0, 90, 0)), new PhotonMessageInfo());
		Engine.Frame();
		Assert.InRange(rival.transform.position.x, 10.1f, 29.9f);
		Engine.Frames(3);
		Assert.Equal(new Vector3(10, 0, 20), rival.transform.position);
		Assert.InRange(rival.transform.eulerAngles.y, 89.9f, 90.1f);
		Assert.Equal(here, main.plc.transform.position);
	}

	[Fact]
	public void LeavingTheBattleDisconnects()
	{
		Main main = Host.Battle(0);
		Assert.True(PhotonNetwork.inRoom);
		// Leaving through ButtonMainMenu disconnects at end of frame.
		main.gm.ButtonMainMenu();
		Engine.EndOfFrame();
		Assert.False(PhotonNetwork.inRoom);
		Assert.Contains("Photon: disconnected", Engine.Log);
	}

	[Fact]
	public void AloneInTheRoomTheMechTurnsSingleAndBotsCome()
	{
		Main main = Host.Battle(0);
		// Alone in the room, the mech switches to single mode, and two bots join within 500.
		Assert.True(main.plc.isSingleMode);
		Host.Until(() => Host.Bots().Length == 2, 500);
		Assert.Empty(Engine.Errors);
	}
}
