/*
 * Holds mech part components for body, legs and weapon, each with a copy method that pulls another
 * part's stats onto this one. A Photon observer sends a transform's local position and rotation
 * from the owner and, on other clients, eases the position toward the latest received value.
 */
using UnityEngine;

[System.Serializable]
public class MechBody:MonoBehaviour  
{
	public Sprite sprite;
	public float healthMax = 100, armorMax = 100, bonus = 1.5f;
	public string bodyName = "textBodyName";
	public int cost = 500;

	/// <summary>
	/// Copies the stats field by field, so an existing part takes another part's values without
	/// swapping the component.
	/// </summary>
	public void copyMechBody(MechBody a)
	{
		healthMax = a.healthMax;
		armorMax = a.armorMax;
		bonus = a.bonus;
		bodyName = a.bodyName;
		sprite = a.sprite;
		cost = a.cost;
	}
}


[System.Serializable]
public class MechLeg:MonoBehaviour 
{
	PlayerController pl;
	public Sprite sprite;
	public float speed = 5, turnSpeedTop = 0.03f, turnSpeedLegs = 0.05f, curDir;
	public string nameLeg = "txtLegName";
	public int cost = 500;
	public float turn = 0.01f;
	public Vector3 curNormal = Vector3.up;

	void Start()
	{
		// Only outside the first scene in the build does the leg look up a PlayerController among
		// its parents.
		if (Application.loadedLevel != 0) 
		{
			pl = GetComponentInParent <PlayerController >();
		}
	}

	/// <summary>
	/// Copies speed, both turn speeds, name, sprite and cost; turn, curDir and curNormal keep their
	/// own values.
	/// </summary>
	public void copyMechLeg(MechLeg a)
	{
		speed = a.speed;
		turnSpeedTop = a.turnSpeedTop;
		turnSpeedLegs = a.turnSpeedLegs;
		nameLeg = a.nameLeg;
		sprite = a.sprite;
		cost = a.cost;
	}
	void Update()
	{
	}
}

[RequireComponent(typeof(PhotonView))]
public class MechLerp : Photon.MonoBehaviour, IPunObservable 
{
	Vector3 latestCorrectPos;
	Vector3 onUpdatePos;
	float fraction;

	public void Start()
	{
		latestCorrectPos = transform.position;
		onUpdatePos = transform.position;
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The owner writes position then rotation, and the reader must read them back in that same
		// order.
		if (stream.isWriting)
		{
			
			Vector3 pos = transform.localPosition;
			Quaternion rot = transform.localRotation;
			stream.Serialize(ref pos);
			stream.Serialize(ref rot);
		}
		else
		{
			Vector3 pos = Vector3.zero;
			Quaternion rot = Quaternion.identity;

			stream.Serialize(ref pos);
			stream.Serialize(ref rot);
			
			latestCorrectPos = pos;
			// Starting the lerp from the current position avoids a jump when an update arrives
			// mid-interpolation.
			onUpdatePos = transform.localPosition;
			fraction = 0;
			
			// Rotation is applied at once; only position is smoothed.
			transform.localRotation = rot;
		}
	}

	public void Update()
	{
		if (photonView.isMine)
		{
			return;
		}

		// At 9 per second the lerp reaches the received position in about 0.11 seconds; Lerp
		// clamps fraction above 1.
		fraction = fraction + Time.deltaTime * 9;

		transform.localPosition = Vector3.Lerp(onUpdatePos, latestCorrectPos, fraction);
	}
}

[System.Serializable]
public class MechWeapon:MonoBehaviour 
{
	public Sprite sprite;
	public string weaponName = "Gun";
	public int damage = 1;
	public float range = 1;
	public int ammoClipMax = 1;
	public float fireTimer = 0.2f;
	public float fireRechargingTimer = 1;
	public Transform bulletPlace;
	public GameObject bullet;
	public GameObject weaponMesh;
	public GameObject fireMesh;
	public int soundNumber;
	public int cost = 500, count;
	/// <summary>
	/// Bullet spawn point, bullet and meshes are copied as references, so both parts point at the
	/// same objects.
	/// </summary>
	public void copyMechWeapon(MechWeapon a)
	{
		weaponName = a.weaponName;
		damage = a.damage;
		range = a.range;
		ammoClipMax = a.ammoClipMax;
		fireTimer = a.fireTimer;
		fireRechargingTimer = a.fireRechargingTimer;
		bulletPlace = a.bulletPlace;
		bullet = a.bullet;
		weaponMesh = a.weaponMesh;
		fireMesh = a.fireMesh;
		soundNumber = a.soundNumber;
		sprite = a.sprite;
		cost = a.cost;
		count = a.count;
	}
}
