using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mech: its parts, health and armour, its weapon, the bots' driving, and the RPCs that other clients
/// send it.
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
	// The part prefabs that m_CurrentLeg, m_CurrentBody and m_CurrentWeapon0 index, as in the menu.
	public GameObject[] mechLegs, mechBodies, mechWeapons;
	public int m_CurrentLeg, m_CurrentBody, m_CurrentWeapon0;
	public string mechName;
	public int playerId;
	public int localKills;
	public Transform trBody;
	public GameObject fx, flame;

	MechLeg leg;
	MechBody body;
	MechWeapon weapon;
	float turn, fireWait, recharge;
	int ammo;

	void Start()
	{
		// The main mech wears what the menu saved; a bot keeps the parts it was given.
		if (isMain)
		{
			m_CurrentLeg = PlayerPrefs.GetInt("currentLeg");
			m_CurrentBody = PlayerPrefs.GetInt("currentBody");
			m_CurrentWeapon0 = PlayerPrefs.GetInt("currentWeapons0");
			mechName = PlayerPrefs.GetString("mechname");
		}
		if (isBot)
		{
			// A bot takes the first slot that no other mech holds.
			playerId = 1;
			while (System.Array.Exists(FindObjectsOfType<PlayerController>(), p => p != this && p.playerId == playerId)) {playerId++;}
		}
		if (!photonView.isMine)
		{
			// Another player's mech: its slot follows its owner's number, as in OnJoinedRoom, and its
			// name came with it.
			playerId = photonView.ownerId - 1;
			mechName = (string)photonView.instantiationData[0];
		}
		leg = GetComponentInChildren<MechLeg>();
		body = GetComponentInChildren<MechBody>();
		weapon = GetComponentInChildren<MechWeapon>();
		leg.copyMechLeg(mechLegs[m_CurrentLeg].GetComponent<MechLeg>());
		body.copyMechBody(mechBodies[m_CurrentBody].GetComponent<MechBody>());
		// The mech fires from its own muzzle, not from the prefab's.
		Transform muzzle = weapon.bulletPlace;
		weapon.copyMechWeapon(mechWeapons[m_CurrentWeapon0].GetComponent<MechWeapon>());
		weapon.bulletPlace = muzzle;
		GetComponent<NavMeshAgent>().speed = leg.speed;

		health = healthMax = body.healthMax;
		armor = armorMax = body.armorMax;
		ammo = weapon.ammoClipMax;
		transform.position = Main.Instance.spawns[playerId].position;
		if (isMain) {weapons[0].imageWeaponIcon.sprite = weapon.sprite;}
	}

	public void SetTurnH(float t)
	{
		turn = t;
	}

	void Update()
	{
		if (isAlive)
		{
			if (isMain)
			{
				// A turn speed of 0.05 turns 50 degrees a second.
				transform.Rotate(Vector3.up * turn * leg.turnSpeedLegs * 1000f * Time.deltaTime);
				transform.Translate(Vector3.forward * leg.speed * Time.deltaTime);
			}
			if (isBot) {Hunt();}
			Shoot();
		}
		if (isMain)
		{
			imageIndicatorHealth.fillAmount = health / healthMax;
			imageIndicatorArmor.fillAmount = armor / armorMax;
			weapons[0].imageIndicatorWeaponAmmoCurrent.fillAmount = (float)ammo / weapon.ammoClipMax;
			weapons[0].textIndicatorWeaponClip.text = ammo + "/" + weapon.ammoClipMax;
			weapons[0].imageIndicatorWeaponRechargeStatus.fillAmount = ammo > 0 ? 1f : 1f - recharge / weapon.fireRechargingTimer;
		}
	}

	// A bot walks toward the nearest other live mech and fires while it is within reach.
	void Hunt()
	{
		PlayerController target = null;
		foreach (PlayerController p in FindObjectsOfType<PlayerController>())
		{
			if (p != this && p.isAlive && (target == null || Distance(p) < Distance(target))) {target = p;}
		}
		isFireBool = target != null && Distance(target) <= weapon.range;
		if (target != null) {GetComponent<NavMeshAgent>().SetDestination(target.transform.position);}
	}

	float Distance(PlayerController p)
	{
		return Vector3.Distance(transform.position, p.transform.position);
	}

	// Shots leave every fireTimer while the clip lasts; an empty clip recharges for fireRechargingTimer.
	void Shoot()
	{
		fireWait -= Time.deltaTime;
		if (ammo == 0)
		{
			recharge -= Time.deltaTime;
			if (recharge <= 0) {ammo = weapon.ammoClipMax;}
		}
		else if (isFireBool && fireWait <= 0)
		{
			fireWait = weapon.fireTimer;
			ammo--;
			if (ammo == 0) {recharge = weapon.fireRechargingTimer;}
			GameObject shot = Instantiate(weapon.bullet, weapon.bulletPlace.position, weapon.bulletPlace.rotation);
			shot.GetComponent<Bullet>().damage = weapon.damage;
			shot.GetComponent<Bullet>().numMechOwner = playerId;
			Main.Instance.soundsWeapon[weapon.soundNumber].Play();
		}
	}

	// Another mech's bullet costs armour first, then health.
	void OnTriggerEnter(Collider col)
	{
		Bullet bullet = col.GetComponent<Bullet>();
		if (bullet == null || bullet.numMechOwner == playerId || !isAlive) {return;}
		Destroy(bullet.gameObject);
		armor -= bullet.damage;
		if (armor < 0) {health += armor; armor = 0;}
		if (isMain) {Main.Instance.smoothFollow.StartNoise(0.2f);}
		if (health <= 0) {Die(bullet.numMechOwner);}
	}

	void Die(int killer)
	{
		health = 0;
		isAlive = false;
		isFireBool = false;
		fx.SetActive(false);
		flame.SetActive(true);
		foreach (PlayerController p in FindObjectsOfType<PlayerController>())
		{
			if (p != this && p.playerId == killer) {p.Kill();}
		}
		if (isMain)
		{
			Main.Instance.gm.PopupLose.SetActive(true);
			Main.Instance.gm.PopupPlayers.SetActive(true);
			Main.Instance.gm.RespButton.SetActive(true);
			if (!isSingleMode) {photonView.RPC("SendDeath", PhotonTargets.Others, mechName, isAlive);}
		}
		if (isBot) {Invoke("Remove", 3f);}
	}

	// A kill by the main mech is paid in xp and scores and counted in the saved kills.
	void Kill()
	{
		localKills++;
		if (isMain)
		{
			Main.Instance.gm.kills++;
			PlayerPrefs.SetInt("kills", PlayerPrefs.GetInt("kills") + 1);
			Main.Instance.gm.xp += 100;
			Main.Instance.gm.scores += 100;
			Main.Instance.textBonusXP.text = "+100 XP";
			Main.Instance.goTextBonusXP.SetActive(true);
		}
	}

	void Remove()
	{
		Destroy(gameObject);
	}

	[PunRPC]
	void SendFire(string name, bool on)
	{
		if (name == mechName) {isFireBool = on;}
	}

	[PunRPC]
	void SendDeath(string name, bool alive)
	{
		if (name != mechName) {return;}
		isAlive = alive;
		fx.SetActive(alive);
		flame.SetActive(!alive);
	}

	[PunRPC]
	void SendRevive(string name)
	{
		if (name != mechName) {return;}
		isAlive = true;
		health = healthMax;
		armor = armorMax;
		fx.SetActive(true);
		flame.SetActive(false);
	}
}
