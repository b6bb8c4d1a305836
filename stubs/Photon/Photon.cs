// Stand-in for Photon PUN's client: views, RPCs, streams and the network calls that the game makes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, Others, AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo { }

public class PhotonView : MonoBehaviour
{
	// 0 is a view of the scene, owned here; otherwise the number of the player who made it.
	public int ownerId;
	// The data that the owner's Instantiate sent with the object.
	public object[] instantiationData;
	public bool isMine { get { return ownerId == 0 || ownerId == PhotonNetwork.player.ID; } }

	// An RPC to everyone runs on this object at once; the room holds nobody else to reach.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target != PhotonTargets.All && target != PhotonTargets.AllBuffered) return;
		foreach (UnityEngine.MonoBehaviour c in GetComponents<UnityEngine.MonoBehaviour>())
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.GetCustomAttribute<PunRPC>() != null) m.Invoke(c, parameters);
	}
}

public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	public PhotonStream(bool write, params object[] data) { this.write = write; this.data = data.ToList(); }
	public bool isWriting { get { return write; } }

	public void Serialize(ref Vector3 v) { if (write) data.Add(v); else { v = (Vector3)data[0]; data.RemoveAt(0); } }
	public void Serialize(ref Quaternion q) { if (write) data.Add(q); else { q = (Quaternion)data[0]; data.RemoveAt(0); } }
}
