/*
 * Runs the lobby scene: it connects to a Photon region, manages the player name, runs the hero
 * shop and rewarded ads, and starts the match. Start reads or seeds PlayerPrefs for the region,
 * name, gold and owned heroes, then builds the shop. After that, Update makes one connection
 * attempt to the stored region and hides the connecting panel once connected. Changing the region
 * stores it, sets dis_recon and disconnects, and OnDisconnectedFromPhoton then picks the scene to
 * load. The "reward" and "test" flags written here are consumed by Player_Control when the player
 * object starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class Connect_Lobby : Photon.MonoBehaviour
{

	private bool          ConnectInUpdate;
    public string str_server = string.Empty;

    public GameObject contac_buyHero, obj_server0, obj_server1;
    public Text txt_gold, txt_status;

    public GameObject panel_connecting;

    public Text text_connecting;
    public Dropdown dropboxSV;

	public bool dis_recon;
	public InputField inputName;
    public GameObject btnRward;
	// Use this for initialization
	void Start () {
        Advertisement.Initialize("YOUR_GAME_ID");

		// Clears the flag that Test_GameALl sets, so it only reaches a game started from this
		// visit to the lobby.
		PlayerPrefs.SetInt ("test", 0);
        // In offline mode there is no server to wait for or pick, so the connecting panel and both
        // server objects are hidden.
        if(PhotonNetwork.offlineMode == true){
            panel_connecting.SetActive(false);
            obj_server0.SetActive (false);
            obj_server1.SetActive (false);
        }else{
            panel_connecting.SetActive(true);
        }

        // Covers entering the scene while still connected, where Update's connect branch never
        // runs.
        if(PhotonNetwork.connected == true){
            panel_connecting.SetActive(false);
        }

        // Lets PhotonNetwork.LoadLevel called by the master client move every client in the room
        // to the same scene.
        PhotonNetwork.automaticallySyncScene = true;
        PhotonNetwork.BackgroundTimeout = 200;

        // First launch defaults the region to "eu"; any other stored value is used as is by
        // Update.
        if (!PlayerPrefs.HasKey("server")) 
        {
            PlayerPrefs.SetString("server" , "eu");
        }


        str_server = PlayerPrefs.GetString ("server");
        // Only the caption text is set; the dropdown's selected value is left as placed in the
        // scene.
        dropboxSV.captionText.text = str_server;

        if(!PlayerPrefs.HasKey("name")) {
            // Int RandomRange excludes the upper bound, so the default name is "gust" plus a
            // number from 100 to 999.
            PlayerPrefs.SetString("name" , "gust" + Random.RandomRange(100,1000));
        }
        inputName.text =  PlayerPrefs.GetString("name");

        // GetInt returns 0 when "ver" is missing, so this block runs once per install: gold starts
        // at 0 and heroes 0 to 5 are marked owned.
        if(PlayerPrefs.GetInt("ver") == 0){
            PlayerPrefs.SetInt("gold" , 0);
            PlayerPrefs.SetInt("ver" , 1);
            PlayerPrefs.SetInt("hero0", 1);
            PlayerPrefs.SetInt("hero1", 1);
            PlayerPrefs.SetInt("hero2", 1);
            PlayerPrefs.SetInt("hero3", 1);
            PlayerPrefs.SetInt("hero4", 1);
            PlayerPrefs.SetInt("hero5", 1);

        }

        txt_gold.text = PlayerPrefs.GetInt("gold")+"G";

        loadHero();
	}

    /// <summary>
    /// Rebuilds the shop. Destroy is deferred to the end of the frame, so the loop can count and
    /// destroy children while new buttons are added, one per hero_data entry.
    /// </summary>
    public void loadHero(){
        for(int i = 0; i < contac_buyHero.transform.GetChildCount(); i++){
            Destroy(contac_buyHero.transform.GetChild(i).gameObject);
        }
        for(int i = 0; i < Scr_GameData.In.hero_data.Count; i ++){
            GetHero(i);
        }
    }
	/// <summary>
	/// Disconnecting leads to OnDisconnectedFromPhoton, which loads room_start unless a region
	/// change has set dis_recon.
	/// </summary>
	public void btnBack(){
		PhotonNetwork.Disconnect ();
	}

    /// <summary>
    /// Dropdown index 0 maps to "eu", 1 to "us", and any other index to "asie"; Update uses this
    /// string for the next connection.
    /// </summary>
    public void setServer(Dropdown dropdown){

        if(dropdown.value == 0){
            PlayerPrefs.SetString("server" , "eu");
            Debug.Log("Re EU");
        }else if(dropdown.value == 1){
            PlayerPrefs.SetString("server" , "us");
            Debug.Log("Re US");
        }else{
            PlayerPrefs.SetString("server" , "asie");
            Debug.Log("Re ASIE");
        }

        Debug.Log("setServer");

        str_server = PlayerPrefs.GetString ("server");
		dis_recon = true;
        PhotonNetwork.Disconnect ();

		// Disconnects again two seconds later through reLobby.
		Invoke ("reLobby",2);
    }

    #region Photon
   
    public void OnJoinedLobby()
	{
		panel_connecting.SetActive (false);
	}

	/// <summary>
	/// With no network, room_start is always loaded; otherwise a region change (dis_recon) leads to
	/// room_name, and any other disconnect leads to room_start.
	/// </summary>
	void OnDisconnectedFromPhoton(){
		Debug.Log ("OnDisconnectedFromPhoton");
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Application.LoadLevel ("room_start");
		}else{
			if (dis_recon == true) {
				Application.LoadLevel ("room_name");
			} else {
				Application.LoadLevel ("room_start");
			}
		}
	}

	void  reLobby (){
		PhotonNetwork.Disconnect ();
	}

    #endregion

    #region Shop

    public void GetHero(int idd){
        GameObject btn = Instantiate(Resources.Load("BuyHero"), Vector3.zero, Quaternion.identity) as GameObject;
        btn.transform.SetParent (contac_buyHero.transform, false);
        // The icon is the sprite of the first child of the hero prefab.
        btn.transform.GetChild(0).GetComponent<Image>().sprite = Scr_GameData.In.hero_data[idd].objHero.GetComponent<Hero_Control>().transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;

        // A "hero"+index value of 0 means not owned, so a price such as "300G" is shown; owned
        // heroes show no text.
        if(PlayerPrefs.GetInt("hero" + idd) == 0){
            btn.transform.GetChild(1).GetComponent<Text>().text = Scr_GameData.In.hero_data[idd].gold + "G";
        }else{
            btn.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
        }

        // The lambda captures idd, which is the method parameter, so each button buys its own
        // hero.
        btn.GetComponent<Button>().onClick.AddListener(() =>BuyHero(idd));
    }

   /// <summary>
   /// Only unowned heroes are handled. With 500 gold and a price of 300, the hero is marked owned
   /// and gold becomes 200. With too little gold nothing changes, but the label and shop are still
   /// refreshed.
   /// </summary>
   public void BuyHero(int idd){
        if(PlayerPrefs.GetInt("hero" + idd) == 0){
            if(PlayerPrefs.GetInt("gold") >= Scr_GameData.In.hero_data[idd].gold){
                PlayerPrefs.SetInt("hero" + idd, 1);
                PlayerPrefs.SetInt("gold" , PlayerPrefs.GetInt("gold") - Scr_GameData.In.hero_data[idd].gold);
            }

            txt_gold.text = PlayerPrefs.GetInt("gold") + "G";
            loadHero();
        }
    }

    #endregion


    public void Btn_Play()
	{
        // An empty name field gets a fresh guest name before it is saved and used as the Photon
        // nickname.
        if(inputName.text == string.Empty){
            inputName.text = "gust" + Random.RandomRange(100,1000);
        }

        PlayerPrefs.SetString("name" , inputName.text);

        PhotonNetwork.player.NickName =  PlayerPrefs.GetString("name");
        // With automaticallySyncScene on, this load is shared with other clients in the room.
        PhotonNetwork.LoadLevel("room_game");
	}


	void Update () {

        // ConnectInUpdate limits each instance of this script to one connect attempt. Unknown
        // region strings fall back to eu, and verPhoton is passed as the game version.
        if(!ConnectInUpdate && !PhotonNetwork.connected)
   		{
            ConnectInUpdate = true;  
            if(str_server == "us"){
                PhotonNetwork.ConnectToRegion(CloudRegionCode.us,Scr_GameData.In.verPhoton);	
            }else if(str_server == "asie"){
                PhotonNetwork.ConnectToRegion(CloudRegionCode.asia,Scr_GameData.In.verPhoton);	
            }else{
                PhotonNetwork.ConnectToRegion(CloudRegionCode.eu,Scr_GameData.In.verPhoton);	
            }
		}else if(ConnectInUpdate && PhotonNetwork.connected) {
            ConnectInUpdate = true;  
            panel_connecting.SetActive(false);
		}
        // Both labels show the detailed Photon state every frame.
        txt_status.text = PhotonNetwork.connectionStateDetailed.ToString();
        text_connecting.text = PhotonNetwork.connectionStateDetailed.ToString();

    }
    public void TEST_Reward()
	{
        ShowOptions _showOption = new ShowOptions ();
        _showOption.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", _showOption);

	}

    /// <summary>
    /// Only a finished video sets the "reward" flag and hides the button. Skipped or failed videos
    /// only log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayerPrefs.SetInt("reward" , 1);
            btnRward.SetActive(false);
            Debug.Log("Video completed - Offer a reward to the player");
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

    /// <summary>
    /// The flag makes Player_Control start the local player with 99999 boxes. Start clears it again
    /// on the next lobby load.
    /// </summary>
    public void Test_GameALl(){
        PlayerPrefs.SetInt("test" , 1);
    }
}
