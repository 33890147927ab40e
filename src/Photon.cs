/*
 * Links pooled objects to Photon networking. PhotonObj records when the network has created an
 * object and gives subclasses hooks for network spawn and despawn. PhotonPrefabPool serves
 * Photon's prefab pool interface by taking objects from the game's own spawner and tracking each
 * one it hands out. Destroy hands an object back through PhotonDespawn.
 */
using System.Collections.Generic;

using DrataVia;
using UnityEngine;

public abstract class PhotonObj : BaseObj
{
    bool photonSpawned;
    PhotonView photonView;

    public bool PhotonSpawned { get { return photonSpawned; } }
    public PhotonView PhotonView { get { return photonView; } }
    public bool IsMaster { get { return PhotonNetwork.isMasterClient; } }
    public bool NotMaster { get { return !IsMaster; } }

    /// <summary>
    /// Photon calls this by name on objects it creates. The view is cached before OnPhotonSpawn so
    /// subclasses can use it there.
    /// </summary>
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        photonView = GetComponent<PhotonView>();
        photonSpawned = true;
        OnPhotonSpawn();
    }

    public void PhotonDespawn()
    {
        // The hook runs while PhotonView is still set, then the network state is cleared before
        // the pool despawn.
        OnPhotonDespawn();
        photonView = null;
        photonSpawned = false;
        Despawn();
    }

    protected virtual void OnPhotonSpawn() { }
    protected virtual void OnPhotonDespawn() { }
}

public class PhotonPrefabPool : BaseObj, IPunPrefabPool
{
    List<GameObject> objects = new List<GameObject>();

    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        // prefabId is used as the spawn key, so every networked prefab must carry a PhotonObj
        // component.
        PhotonObj res = Boot.Spawn<PhotonObj>(prefabId);
        res.transform.SetPositionAndRotation(position, rotation);
        objects.Add(res.gameObject);

        return res.gameObject;
    }

    public void Destroy(GameObject gameObject)
    {
        int i = objects.IndexOf(gameObject);

        PhotonObj po = gameObject.GetComponent<PhotonObj>();
        // The entry is removed before PhotonDespawn so the list no longer holds an object that has
        // gone back to the pool.
        objects.RemoveAt(i);
        po.PhotonDespawn();
    }

    public void Clear()
    {
        // The loop ends only if each PhotonNetwork.Destroy call reaches Destroy above and removes
        // objects[0].
        while (objects.Count > 0)
        {
            PhotonNetwork.Destroy(objects[0]);
        }
    }
}
