using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the online battle: connects, joins a random room or creates one, and spawns the local mech,
/// which then drives the HUD held here.
/// </summary>
public class DemoRPGMovement : MonoBehaviour
{
	public Image indicatorHealth, indicatorShield;
	public Image[] imgsWeapon, imgsWeaponButton, imgsWeaponIndicator, imgsWeaponIndicatorRecharge;
	public Text[] textWeaponIndicator;
	public SmoothFollow smoothFollow;

	void Start()
	{
		// A saved gameMode of 0 is the online mode.
		if (PlayerPrefs.GetInt("gameMode") == 0) {PhotonNetwork.ConnectUsingSettings("1.0");}
	}

	void OnConnectedToMaster()
	{
		PhotonNetwork.JoinRandomRoom();
	}

	void OnPhotonRandomJoinFailed()
	{
		PhotonNetwork.CreateRoom(null);
	}

	void OnJoinedRoom()
	{
		// Player numbers start at 1; the slots of Main and the radar start at 0.
		int playerId = PhotonNetwork.player.ID - 1;
		Debug.Log("Joined the room as player " + PhotonNetwork.player.ID);
		// The pilot's name goes with the mech, so other clients' copies can show it.
		GameObject mech = PhotonNetwork.Instantiate("Player", Main.Instance.spawns[playerId].position, Quaternion.identity, 0, new object[] {PlayerPrefs.GetString("mechname")});
		PlayerController plc = mech.GetComponent<PlayerController>();
		plc.playerId = playerId;
		Bind(plc);
	}

	/// <summary>
	/// The local mech takes the HUD, weapon slot 0, Main's plc and the camera; input drives it, not
	/// navigation.
	/// </summary>
	public void Bind(PlayerController plc)
	{
		plc.GetComponent<NavMeshAgent>().enabled = false;
		plc.isMain = true;
		plc.imageIndicatorHealth = indicatorHealth;
		plc.imageIndicatorArmor = indicatorShield;
		// Only weapon slot 0 is bound to the HUD; the loop bound is 1.
		for (int i = 0; i < 1; i++)
		{
			plc.weapons[i].imageWeaponIcon = imgsWeapon[i];
			plc.weapons[i].imageButton = imgsWeaponButton[i];
			plc.weapons[i].imageIndicatorWeaponAmmoCurrent = imgsWeaponIndicator[i];
			plc.weapons[i].textIndicatorWeaponClip = textWeaponIndicator[i];
			plc.weapons[i].imageIndicatorWeaponRechargeStatus = imgsWeaponIndicatorRecharge[i];
		}
		Main.Instance.plc = plc;
		smoothFollow.target = plc.transform;
	}
}
