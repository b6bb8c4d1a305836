using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mech: its parts, health and armour, its weapon and the RPCs that other clients send it.
/// </summary>
public class PlayerController : Photon.MonoBehaviour
{
	/// <summary>
	/// HUD indicators of one weapon slot.
	/// </summary>
	[System.Serializable]
	public class Weapon
	{
		public Image imageWeaponIcon;
		public Image imageButton;
		public Image imageIndicatorWeaponAmmoCurrent;
		public Text textIndicatorWeaponClip;
		public Image imageIndicatorWeaponRechargeStatus;
	}

	public bool isMain, isBot, isSingleMode, isAlive = true, isFireBool;
	public float health = 100, healthMax = 100, armor = 100, armorMax = 100;
	public Image imageIndicatorHealth, imageIndicatorArmor;
	public Weapon[] weapons;
	public int m_CurrentLeg, m_CurrentBody, m_CurrentWeapon0;
	public string mechName;
	public int playerId;
	public int localKills;
	public Transform trBody;
	public GameObject fx, flame;

	public void SetTurnH(float t)
	{
	}

	[PunRPC]
	void SendFire(string name, bool on)
	{
	}

	[PunRPC]
	void SendDeath(string name, bool alive)
	{
	}

	[PunRPC]
	void SendRevive(string name)
	{
	}
}
