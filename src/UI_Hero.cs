/*
 * Drives the local player's HUD. It fills a panel with buttons for the heroes the player may
 * summon, and spawns a chosen hero over Photon when the player can pay its box cost. Each frame it
 * shows the score, boxes, hero count and health. It also sells a scan that marks other players.
 * player is not set in this class.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Hero : MonoBehaviour {
	public static UI_Hero instance;
	public Player_Control player;
	public GameObject panel_hero, panel_end;
	public Text txt_score, txt_box, txt_max;
	public Slider slider_Hp;
	public GameObject btnScan;
	// Use this for initialization
	public static UI_Hero In{ get { return instance; } }
	/// <summary>
	/// Heroes 0 to 5 are always offered. Others come from the test flag, from per-hero unlocks
	/// stored as "hero" plus the index set to 1, or from the reward flag, which offers indices 0 to
	/// 9. Repeats are harmless because addHero skips duplicates.
	/// </summary>
	void Start () {
		instance = this;
		if (PlayerPrefs.GetInt ("test") == 1) {
			for (int db = 0; db < Scr_GameData.In.hero_data.Count; db++) {
				addHero (db);
			}
		}
			addHero (0);
			addHero (1);
			addHero (2);
			addHero (3);
			addHero (4);
			addHero (5);
			for (int db = 0; db < Scr_GameData.In.hero_data.Count; db++) {
				if (PlayerPrefs.GetInt ("hero" + db) == 1) {
					addHero (db);
				}
			}
			if (PlayerPrefs.HasKey ("reward") && PlayerPrefs.GetInt ("reward") == 1) {
				for (int db = 0; db < 10; db++) {				
					addHero (db);
				}
			}
	}
	public void addHero(int idd){
			// A hero counts as already listed when a button shows the same sprite as the first
			// child of that hero's prefab.
			for (int db = 0; db < panel_hero.transform.GetChildCount (); db++) {
				if (panel_hero.transform.GetChild (db).GetComponent<BtnHero> ().img_hero.sprite == Scr_GameData.In.hero_data [idd].objHero.GetComponent<Hero_Control> ().transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite) {
					return;
				}
			}
			GameObject obj = Instantiate (Resources.Load ("BtnHero"), Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.SetParent (panel_hero.transform,false);
			obj.GetComponent<BtnHero>().idd = idd;
		obj.GetComponent<BtnHero>().img_hero.sprite = Scr_GameData.In.hero_data [idd].objHero.GetComponent<Hero_Control> ().transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite;
			obj.GetComponent<BtnHero>().txt_hero.text = Scr_GameData.In.KeyHero[idd];
			obj.GetComponent<BtnHero>().txt_box.text = Scr_GameData.In.hero_data[idd].box.ToString();
			obj.GetComponent<Button> ().onClick.AddListener(() => {CreHero(idd);});
	}
	public void CreHero(int idd){
		// Needs fewer than 18 heroes, matching the "/18" counter, and enough boxes. The cost is
		// deducted before the spawn.
		if (player != null && player.hero.GetChildCount () < 18 && player.player_box >= Scr_GameData.In.hero_data [idd].box) {
			player.player_box -= Scr_GameData.In.hero_data [idd].box;
			for (int db = 0; db < 1; db++) {
				// The owning player's view ID travels with the spawn as instantiation data.
				object[] instantiationData = new object[]{player.GetComponent<PhotonView> ().viewID};
				var go = PhotonNetwork.Instantiate ("Hero/" + Scr_GameData.In.hero_data [idd].objHero.name, Vector3.zero, Quaternion.identity, 0,instantiationData);
				go.transform.SetParent (player.hero, false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (player != null) {
			txt_max.text = player.hero.GetChildCount ()+"/18";
		txt_score.text = player.player_score.ToString ();
		txt_box.text = player.player_box.ToString ();	
			slider_Hp.value = player.player_hp / player.player_hpmax;
		}
	}
	public void BtnScan(){
		// A scan costs 20 boxes and attaches a marker for five seconds to every other
		// Player-tagged object.
		if (player.player_box >= 20) {
			player.player_box -= 20;
			GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
			for (int db = 0; db < players.Length; db++) {
				if (players [db] != player.gameObject) {
					var marker = Instantiate (Resources.Load ("MakeR"), players [db].transform.position, Quaternion.identity) as GameObject;
					marker.transform.SetParent (players [db].transform, false);
					Destroy (marker, 5f);
				}
			}
		}
	}
}
