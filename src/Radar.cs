/*
 * Rotates this UI element about z by the negative of tr's y rotation, every frame.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    public Transform tr;
    RectTransform rt;

	void Start ()
    {
        rt = GetComponent<RectTransform>();
	}

	void Update ()
    {
        rt.rotation = Quaternion.Euler(0f, 0f, -tr.rotation.eulerAngles.y);
    }
}
