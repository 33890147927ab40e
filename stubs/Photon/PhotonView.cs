// Stand-in for Photon PUN classic: PhotonView (network identity and RPCs), PunRPC, PhotonTargets, PhotonMessageInfo and PhotonStream.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, int timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = (uint)timestamp / 1000d;
		photonView = view;
	}
}

public class PhotonStream
{
	readonly List<object> data;
	int readIndex;

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = new List<object>(incomingData ?? new object[0]);
	}

	public bool isWriting { get; private set; }

	public void SendNext(object obj)
	{
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		return data[readIndex++];
	}
}

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId;
	public object[] instantiationData;

	public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }

	// Nobody else is in this process: All runs here at once, AllViaServer on a later frame,
	// MasterClient here when this client is master, Others nowhere.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom)
		{
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.ServerTimestamp, this);
		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				ExecuteRpc(methodName, parameters, info);
				break;
			case PhotonTargets.AllViaServer:
			case PhotonTargets.AllBufferedViaServer:
				PhotonNetwork.Enqueue(delegate
				{
					if (this != null)
						ExecuteRpc(methodName, parameters, info);
				});
				break;
			case PhotonTargets.MasterClient:
				if (PhotonNetwork.isMasterClient)
					ExecuteRpc(methodName, parameters, info);
				break;
		}
	}

	// Calls the [PunRPC] methods of that name on this GameObject's MonoBehaviours, adding the
	// PhotonMessageInfo when the method takes it last.
	void ExecuteRpc(string methodName, object[] parameters, PhotonMessageInfo info)
	{
		bool found = false;
		foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
			foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (behaviour.gameObject != gameObject || method.Name != methodName || !method.IsDefined(typeof(PunRPC), true))
					continue;
				ParameterInfo[] ps = method.GetParameters();
				object[] args = parameters;
				if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
				{
					args = new object[ps.Length];
					parameters.CopyTo(args, 0);
					args[parameters.Length] = info;
				}
				else if (ps.Length != parameters.Length)
					continue;
				found = true;
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		if (!found)
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) property! Args: " + parameters.Length);
	}

	void OnDestroy()
	{
		PhotonNetwork.Unregister(this);
	}
}
