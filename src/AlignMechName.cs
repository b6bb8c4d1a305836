/*
 * Keeps floating health and armor bars on a non-main mech facing the main player, switching the
 * arm to mats[1] at zero armor.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlignMechName : MonoBehaviour 
{
	public bool b;
	public Transform tr;
	public Image health, armor;
	public MeshRenderer Arm;
	public Material[] mats;

	PlayerController plc;

	void Start()
	{
		Arm.material = mats[0];
		plc = transform.parent.GetComponent<PlayerController>();
		if (plc.isMain) {Destroy(gameObject);}
	}

	void Update ()
	{
		if (plc.armor <= 0) {Arm.material = mats[1];}
		else												{Arm.material = mats[0];}
		transform.LookAt(Main.Instance.plc.transform);
		// Adding 180 degrees of yaw turns the LookAt result around so its front faces the player,
		// with pitch and roll dropped.
		transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y + 180f, 0f);

		// A healthMax of zero gives NaN or infinity.
		health.fillAmount = plc.health/plc.healthMax;
		armor.fillAmount = plc.armor/plc.armorMax;
	}
}
