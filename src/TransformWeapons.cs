using UnityEngine;

/// <summary>
/// Компонент хранилища оружия
/// </summary>
public class TransformWeapons : MonoBehaviour
{
    public Transform trWeaponL; // левое оружие
    public Transform trWeaponR; // правое оружие
    /// <summary>
    /// Third weapon mount beside the left and right ones.
    /// </summary>
    public Transform trWeaponT;
}
