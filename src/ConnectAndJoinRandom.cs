/*
 * Handles joining and leaving the match room. Start joins a random room online, or creates a room
 * named "room" offline. If the random join fails, a room for up to 8 players is created, and
 * OnJoinedRoom spawns this client's "Player". Btn_Exit turns the shown score into saved gold and
 * leaves the room. OnLeftRoom then shows an ad and loads "room_name" after 2 s, while a disconnect
 * picks the next scene by internet reachability.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


/// <summary>
/// This script joins a random room and creates one if none was found (which is ok).
/// </summary>
public class ConnectAndJoinRandom : Photon.MonoBehaviour
{
    public bool AutoConnect = true;

    private bool ConnectInUpdate;
    public void Start()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        // Lets Photon keep the connection for up to 5 s while the app is in the background.
        PhotonNetwork.BackgroundTimeout = 5f;
        if (!PhotonNetwork.offlineMode)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {

            PhotonNetwork.CreateRoom("room");
        }

    }



    void Update()
    {
        if (ConnectInUpdate == false && PhotonNetwork.connected == false)
        {
            ConnectInUpdate = true;
        }


    }

    public virtual void OnJoinedLobby()
    {
    }

    public virtual void OnPhotonRandomJoinFailed()
    {
        // We failed to join a random room, maybe none exists or they are all full. No worries, we create a new room.
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 8;
        // Passing a null name lets the server generate a room name.
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.LogError("Cause: " + cause);
    }
    public void OnLeftRoom()
    {
        // The guard keeps repeated left-room callbacks from queuing more than one scene load.
        if (!IsInvoking("goto_RmExit"))
        {
            Invoke("goto_RmExit", 2f);

        }
        AdsShow();

        Debug.Log("OnLeftRoom");
    }

    public void OnDisconnectedFromPhoton()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Application.LoadLevel("room_start");
        }
        else
        {
            Application.LoadLevel("room_name");

        }


    }
    public void goto_RmExit()
    {
        PhotonNetwork.LoadLevel("room_name");

    }

    void OnApplicationPause()
    {
        // Passes the master role to the next player before pausing, since box and bot spawning in
        // Control_Map only run on the master client.
        if (PhotonNetwork.otherPlayers.Length > 0)
        {
            PhotonNetwork.SetMasterClient(PhotonNetwork.player.GetNext());
        }
        Debug.Log("Pause");
    }
    public void Btn_Exit()
    {
        // Gold is the score divided by 10, capped at 300. For example, a score of 2500 adds 250
        // gold, and 5000 gives 500, which is capped to 300. int.Parse throws if the text is not a
        // whole number.
        int gold = int.Parse(UI_Hero.In.txt_score.text) / 10;
        if (gold >= 301)
        {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + 300);

        }
        else
        {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + gold);
        }

        if (!PhotonNetwork.offlineMode)
        {
            PhotonNetwork.LeaveRoom(true);

        }
        else
        {
            // Offline, all networked objects are destroyed before leaving the room.
            PhotonNetwork.DestroyAll();
            PhotonNetwork.LeaveRoom(true);
        }

    }
    public void AdsShow()
    {
        // A float in 0..5 is at least 3 about 40% of the time; only then is a ready AdMob
        // interstitial preferred over the video ad.
        if (Random.Range(0f, 5f) >= 3f)
        {
            if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
            }
            else
            {
                Advertisement.Show("video");

            }

        }
        else
        {
            Advertisement.Show("video");

        }
    }

    public void OnJoinedRoom()
    {

        // The spawn point is random in -200..199 on x and y, unless the "test" pref equals 1, in
        // which case the player spawns at the origin.
        Vector3 randomPos = new Vector3(Random.Range(-200, 200), Random.Range(-200, 200), 0);


        if (PlayerPrefs.GetInt("test") == 1)
        {
            PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0);

        }
        else
        {

            PhotonNetwork.Instantiate("Player", randomPos, Quaternion.identity, 0);
        }


    }


}
