// Stand-in for Photon PUN and its cloud (a game's server, not rebuilt): it serves this one client
// in this process. Connecting joins the lobby, no open room is ever found, a created room holds
// this player alone (others exist only where a test adds them), and RPCs run where their target is
// this process. Callbacks go by name to every active script, as PUN sends them.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class TypedLobby
{
}

public enum DisconnectCause { ExceptionOnConnect }

public enum CloudRegionCode { eu, us, asia }

public enum PhotonTargets { All }

public enum ClientState { Disconnected, ConnectedToMaster, JoinedLobby, Joined }

public class PhotonPlayer
{
    public readonly int ID;
    public readonly bool IsLocal;
    public string NickName = "";
    public readonly Hashtable CustomProperties = new Hashtable();

    public PhotonPlayer(bool isLocal, int actorID, string nickName)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = nickName;
    }

    public bool IsMasterClient => PhotonNetwork.masterClient == this;

    // The player with the next higher ID, wrapping round to the lowest.
    public PhotonPlayer GetNext()
    {
        var players = PhotonNetwork.players.OrderBy(p => p.ID).ToList();
        return players.FirstOrDefault(p => p.ID > ID) ?? players.FirstOrDefault();
    }
}

public static class ScoreExtensions
{
    /// <summary>
    /// Written straight into CustomProperties, whereas PUN's SetScore goes through
    /// SetCustomProperties, which syncs the score and raises a properties callback.
    /// </summary>
    public static void SetScore(this PhotonPlayer player, int newScore) => player.CustomProperties["score"] = newScore;
    public static int GetScore(this PhotonPlayer player) => player.CustomProperties.TryGetValue("score", out var score) ? (int)score : 0;
}

public class PhotonStream
{
    readonly List<object> data;
    int read;

    internal PhotonStream(bool write, List<object> data)
    {
        isWriting = write;
        this.data = data;
    }

    public bool isWriting { get; }
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[read++];
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public object[] instantiationData;
    internal PhotonPlayer ownerPlayer;

    // A room-owned object (a scene view or a scene object) belongs to the master client.
    public PhotonPlayer owner => ownerPlayer ?? PhotonNetwork.masterClient;
    public bool isMine => owner == PhotonNetwork.player;

    /// <summary>
    /// The target is ignored and the method runs only in this process; PUN would also send it to
    /// the other clients.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters) => Run(methodName, parameters);

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer.IsLocal) Run(methodName, parameters);
        else Debug.Log("RPC " + methodName + " sent to " + targetPlayer.NickName);
    }

    void Run(string methodName, object[] parameters)
    {
        foreach (var script in gameObject.components.OfType<UnityEngine.MonoBehaviour>().ToList())
            if (SceneManager.Find(script.GetType(), methodName)?.IsDefined(typeof(PunRPC), false) == true)
                SceneManager.Send(script, methodName, parameters);
    }

    public void TransferOwnership(PhotonPlayer newOwner) => ownerPlayer = newOwner;

    public static PhotonView Find(int viewID) =>
        UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID);
}

public static class PhotonNetwork
{
    static bool online;
    static int lastViewID = 1000;
    static readonly List<GameObject> instantiated = new List<GameObject>();
    internal static readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal static PhotonPlayer masterClient;
    internal static RoomOptions roomOptions;

    public static bool offlineMode;
    public static float BackgroundTimeout;
    public static bool automaticallySyncScene;
    public static readonly PhotonPlayer player = new PhotonPlayer(true, 1, "");

    // Offline mode counts as connected.
    public static bool connected => offlineMode || online;
    public static bool inRoom { get; private set; }
    public static bool isMasterClient => masterClient == player;
    public static PhotonPlayer[] playerList => players.ToArray();
    public static PhotonPlayer[] otherPlayers => players.Where(p => p != player).ToArray();

    public static ClientState connectionStateDetailed =>
        inRoom ? ClientState.Joined : offlineMode ? ClientState.ConnectedToMaster : online ? ClientState.JoinedLobby : ClientState.Disconnected;

    static void Callback(string name, params object[] args) => SceneManager.Broadcast(name, args);

    /// <summary>
    /// Callbacks here run inside the call, before it returns; PUN delivers them later from its
    /// message loop.
    /// </summary>
    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Callback("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
            Callback("OnDisconnectedFromPhoton");
            return false;
        }
        online = true;
        Debug.Log("Photon: connected to region " + region + ", version " + gameVersion);
        Callback("OnJoinedLobby");
        return true;
    }

    public static void Disconnect()
    {
        bool was = connected;
        online = offlineMode = inRoom = false;
        players.Clear();
        masterClient = null;
        if (was) Callback("OnDisconnectedFromPhoton");
    }

    public static bool JoinRandomRoom()
    {
        Callback("OnPhotonRandomJoinFailed");
        return false;
    }

    public static bool CreateRoom(string roomName, RoomOptions options = null, TypedLobby typedLobby = null)
    {
        inRoom = true;
        roomOptions = options;
        players.Clear();
        players.Add(player);
        masterClient = player;
        Debug.Log("Photon: joined room " + (roomName ?? "(new)"));
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        DestroyAll();
        inRoom = false;
        players.Clear();
        masterClient = null;
        Callback("OnLeftRoom");
        return true;
    }

    public static void LoadLevel(string levelName) => Application.LoadLevel(levelName);

    /// <summary>
    /// Takes effect at once, whoever calls it; PUN accepts this only from the master client and
    /// applies it when the server answers.
    /// </summary>
    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        masterClient = masterClientPlayer;
        return true;
    }

    /// <summary>
    /// The group is ignored, and nothing is sent to other clients.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null) =>
        Spawn(prefabName, position, rotation, data, player);

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data) =>
        isMasterClient ? Spawn(prefabName, position, rotation, data, null) : null;

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, PhotonPlayer owner)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
        var view = go.GetComponent<PhotonView>();
        view.viewID = ++lastViewID;
        view.instantiationData = data;
        view.ownerPlayer = owner;
        instantiated.Add(go);
        return go;
    }

    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

    public static void DestroyAll()
    {
        foreach (var go in instantiated) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
    }
}
