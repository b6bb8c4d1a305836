// Stand-in for Photon PUN's network and its cloud server: a connection and a room on this machine in which
// the local player is alone. Each step answers on a later frame through the callbacks PUN sends.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotonPlayer
{
	public int ID;
}

public static class PhotonNetwork
{
	public static PhotonPlayer player = new PhotonPlayer();
	public static ConnectionState connectionState = ConnectionState.Disconnected;
	public static bool inRoom;
	// The prefabs that Instantiate makes by name, as PUN finds them among the game's resources.
	public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
	static readonly Queue<Action> steps = new Queue<Action>();
	static GameObject handler;

	static PhotonNetwork()
	{
		Engine.Resetting += () => { player.ID = 0; connectionState = ConnectionState.Disconnected; inRoom = false; Prefabs.Clear(); steps.Clear(); };
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		connectionState = ConnectionState.Connecting;
		return Step(() => { connectionState = ConnectionState.Connected; Tell("OnConnectedToMaster"); });
	}

	// No other player is here, so no room is open to join.
	public static bool JoinRandomRoom() { return Step(() => Tell("OnPhotonRandomJoinFailed")); }

	public static bool CreateRoom(string roomName)
	{
		return Step(() => { inRoom = true; player.ID = 1; Tell("OnCreatedRoom"); Tell("OnJoinedRoom"); });
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		GameObject go = UnityEngine.Object.Instantiate(Prefabs[prefabName], position, rotation);
		go.GetComponent<PhotonView>().ownerId = player.ID;
		go.GetComponent<PhotonView>().instantiationData = data;
		return go;
	}

	public static void Disconnect()
	{
		inRoom = false;
		connectionState = ConnectionState.Disconnected;
		steps.Clear();
		Debug.Log("Photon: disconnected");
	}

	static bool Step(Action step)
	{
		steps.Enqueue(step);
		if (handler == null) handler = new GameObject("PhotonMono", typeof(PhotonHandler));
		return true;
	}

	static void Tell(string callback)
	{
		foreach (MonoBehaviour c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) Engine.Send(c, callback);
	}

	// Takes one network step a frame.
	class PhotonHandler : MonoBehaviour
	{
		void Update() { if (steps.Count > 0) steps.Dequeue()(); }
	}
}

// Shows the connection's state as a GUI label until the room is joined.
public class ShowStatusWhenConnecting : MonoBehaviour
{
	void OnGUI()
	{
		if (!PhotonNetwork.inRoom) GUI.Label(new Rect(10, 10, 300, 30), "Connecting: " + PhotonNetwork.connectionState);
	}
}
