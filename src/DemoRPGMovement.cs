using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online battle's HUD that the local mech binds to.
/// </summary>
public class DemoRPGMovement : MonoBehaviour
{
	public Image indicatorHealth, indicatorShield;
	public Image[] imgsWeapon, imgsWeaponButton, imgsWeaponIndicator, imgsWeaponIndicatorRecharge;
	public Text[] textWeaponIndicator;
	public SmoothFollow smoothFollow;
}
