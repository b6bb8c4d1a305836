using UnityEngine;

/// <summary>
/// Компонент хранилища трансформа
/// </summary>
public class TransformBody : MonoBehaviour
{
    /// <summary>
    /// Holds the body transform used by other components.
    /// </summary>
    public Transform trBody; // трансформ


}
