/*
 * Lists the local player's heroes as delete buttons and removes the clicked hero over the network,
 * then rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DelHero : MonoBehaviour {
	public static UI_DelHero instance;
	public Transform tac_hero;
	// Use this for initialization
	public static UI_DelHero In{ get { return instance; } }
	void Start () {
		instance = this;
	}
	void loadHero(){
		for (int db = 0; db < tac_hero.GetChildCount (); db++) {
			Destroy (tac_hero.GetChild (db).gameObject);
		}
		if (UI_Hero.In.player != null) {
			for (int db = 0; db < UI_Hero.In.player.hero.GetChildCount (); db++) {
				GameObject obj = Instantiate (Resources.Load ("BtnDelHero")) as GameObject;
				obj.transform.SetParent (tac_hero, false);
				obj.transform.GetChild (0).GetComponent<Image> ().sprite = UI_Hero.In.player.hero.GetChild (db).GetComponentInChildren<SpriteRenderer> ().sprite;
				int snum = db;
				int snummax = UI_Hero.In.player.hero.GetChildCount ();
				obj.GetComponent<Button> ().onClick.AddListener(() => {delHero(snum, snummax);});
			}
		}
	}
	void OnEnable(){
		loadHero ();
	}
	public void delHero(int idd, int num){
		
			// The index and count were captured when the buttons were built, so they only hold if
			// the count is unchanged; otherwise the index may name another hero, so nothing is
			// destroyed and the list is rebuilt.
			if (UI_Hero.In.player.hero.GetChildCount () == num) {
				PhotonNetwork.Destroy (UI_Hero.In.player.hero.GetChild (idd).gameObject);
			} else {
				loadHero ();
				return;
			}
		// The delay lets the destroyed hero leave the hierarchy before the buttons are recreated.
		Invoke ("loadHero",0.5f);
	}

	void Update () {
		
	}
}
