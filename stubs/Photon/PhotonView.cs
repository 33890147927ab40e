// Stand-in for Photon PUN classic: PhotonView (network identity and RPCs), PunRPC, PhotonTargets, PhotonMessageInfo and PhotonStream.
using System.Reflection;
using UnityEngine;

public enum PhotonTargets
{
	All
}

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

// The game's callbacks take it but read nothing from it.
public struct PhotonMessageInfo
{
}

// Only the views' OnPhotonSerializeView names it; this stand-in syncs no view state, so it makes no stream.
public abstract class PhotonStream
{
	public abstract bool isWriting { get; }

	public abstract void SendNext(object obj);

	public abstract object ReceiveNext();
}

public class PhotonView : MonoBehaviour
{
	public int ownerId;
	public object[] instantiationData;

	public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }

	// Nobody else is in this process: calls the [PunRPC] methods of that name on this GameObject's
	// MonoBehaviours at once.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom)
		{
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		bool found = false;
		foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
			foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (behaviour.gameObject != gameObject || method.Name != methodName || !method.IsDefined(typeof(PunRPC), true) || method.GetParameters().Length != parameters.Length)
					continue;
				found = true;
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
			}
		if (!found)
			Debug.LogError("PhotonView on \"" + name + "\" has no method \"" + methodName + "\" marked with the [PunRPC](C#) property! Args: " + parameters.Length);
	}

	void OnDestroy()
	{
		PhotonNetwork.Unregister(this);
	}
}
