using UnityEngine;

/// <summary>
/// Defines methods that Photon uses to custom-serialize the declared class PhotonView.ObservedComponents (e.g. a Transform).
/// </summary>
/// <remarks>
/// For consistent behaviors between Unity components, PUN does more when Unity's (new) Transform component gets synced, while other components are strictly binary.
/// When observing a Transform in PUN, position, rotation and scale are synced. Note that scale works for this component (but not for Rigidbody).
/// 
/// Regarding binary serialisation, Photon knows hundrets of build-in Unity datatypes, including Vector3 and Transform. They are also all sent in binary size, bandwidth and CPU efficient! No need to write your own IPunObservable for those.
/// Either use Vector3 instead of Transform or subclass the target, adding the IPunObservable interface to the new class.
/// </remarks>
/// <seealso cref="PhotonStream"/>
/// <seealso cref="PhotonMessageInfo"/>
/// <seealso href="https://doc.photonengine.com/en-us/pun/current/gameplay/synchronization-and-state">Manual page: Synchronization and State</seealso>
public interface IPunObservable
{
    /// <summary>
    /// Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.
    /// </summary>
    /// <remarks>
    /// This method will be called in scripts that are assigned as Observed component of a PhotonView.<br/>
    /// PhotonNetwork.SerializationRate affects how often this method is called.<br/>
    /// PhotonNetwork.SendRate affects how often packages are sent by this client.
    ///
    /// Implementing this method, you can customize which data a PhotonView regularly synchronizes.
    /// Your code defines what is sent and received.
    ///
    /// Use the PhotonStream to send and/or receive values.
    /// If the <paramref name="stream"/>.isWriting == true, this client should only send.
    /// If the <paramref name="stream"/>.isReading == true, this client should only read.
    ///
    /// You can check the <paramref name="info"/> for the sender of the current update
    /// and e.g. use: <see cref="PhotonMessageInfo.Sender"/> (a <see cref="Player"/>).
    ///
    /// Send as few updates as possible. Send just what influences the game experience.
    /// Every single number that is sent ends well compressed in a customized binary format
    /// but any that changes causes the PhotonView to be sent again.
    /// </remarks>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

/// <summary>
/// Lets PUN obtain and release networked objects through a pool. The object returned from
/// Instantiate is expected to be inactive, and PUN activates it after setting up its PhotonView.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>
    /// prefabId is the same name passed to PhotonNetwork.Instantiate.
    /// </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>
    /// Called instead of Object.Destroy when a networked object is removed, so pooled objects can
    /// be reused.
    /// </summary>
    void Destroy(GameObject gameObject);
}
