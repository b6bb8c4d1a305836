// Stand-in for Photon PUN's network: the local player, the connection and leaving it.
using UnityEngine;

public class PhotonPlayer
{
	public int ID;
}

public static class PhotonNetwork
{
	public static PhotonPlayer player = new PhotonPlayer();

	public static void Disconnect() { Debug.Log("Photon: disconnected"); }
}

public class ShowStatusWhenConnecting : MonoBehaviour { }
