using UnityEngine;

/// <summary>
/// A door that DoorManager opens: it slides by offset at speed units a second, then stays open.
/// </summary>
public class Door : MonoBehaviour
{
	public Vector3 offset = new Vector3(3, 0, 0);
	public float speed = 2;
	bool isOpen;
	Vector3 openPosition;

	public void OpenDoor()
	{
		if (isOpen) {return;}
		isOpen = true;
		openPosition = transform.localPosition + offset;
	}

	void Update()
	{
		if (isOpen) {transform.localPosition = Vector3.MoveTowards(transform.localPosition, openPosition, speed * Time.deltaTime);}
	}
}
