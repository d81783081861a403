/*
 * Start screen: Start at once switches to online mode and loads room_name. The buttons choose
 * online or offline play.
 */
using UnityEngine;

public class Scr_RM_Start : MonoBehaviour {

    public GameObject panel_not_net;
	void Start () {
        panel_not_net.SetActive(false);
        PhotonNetwork.offlineMode = false;
        Application.LoadLevel("room_name");
	}
        void notnet() {
            panel_not_net.SetActive(false);
        }
	public void Btn_Online()
	{
        // With no network, the warning panel shows for two seconds and no scene loads.
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            panel_not_net.SetActive(true);
			Invoke("notnet",2);
		}else{
            PhotonNetwork.offlineMode = false;
            Application.LoadLevel("room_name");
		}

	}

    public void Btn_Offline() {
        // While connected, this press only disconnects; offline mode is set only when already
        // disconnected.
        if(PhotonNetwork.connected == true){
            PhotonNetwork.Disconnect();
        }else{
            PhotonNetwork.offlineMode = true;
            Application.LoadLevel("room_name");
        }
    }
}
