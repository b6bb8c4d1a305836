using UnityEngine;

public class Door : MonoBehaviour
{
	public void OpenDoor()
	{
	}
}
