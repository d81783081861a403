/*
 * Every three seconds, while the client is in a Photon room, rebuilds a scoreboard from the
 * networked players and from bots found by the Player tag, sorts it by score and writes it into
 * the text objects of info_player_obj; outside a room it shows the connection state instead. The
 * coroutine loops for the component's lifetime and is started once from Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class Table : MonoBehaviour {
	public GameObject[] info_player_obj;
	public int top;

    #region MONOBEHAVIOUR_METHODS

    private void Start(){
		StartCoroutine ("Load_Score");
	}
	private IEnumerator Load_Score () {		
		while (true) {
			if (PhotonNetwork.inRoom) {
				if (UI_Hero.In.player != null) {
				}

				List<Table_score> info_player_db = new  List<Table_score> ();
				foreach (PhotonPlayer info in PhotonNetwork.playerList) {
					int score_p = info.GetScore ();
					string type_player = info.IsMasterClient ? "(MC)" : string.Empty;
					string confirm_player = info.IsLocal ? "(ME)" : string.Empty;
					// A local player who is not master client gets an empty first slot, so the
					// text is a space, then "(ME)", then the nickname.
					string info_nickname_txt = string.Format("{0} {1}", type_player, confirm_player+info.NickName);

					info_player_db.Add(new Table_score{info_player= info_nickname_txt , score=score_p});
				}

				GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
				foreach (GameObject player_obj in players) {
					if (player_obj.GetComponent<AI_Control> () != null) {//Bot
						int score_p = player_obj.GetComponent<AI_Control> ().player_score;
						string info_nickname_txt = player_obj.GetComponent<AI_Control> ().player_name;

						info_player_db.Add(new Table_score{info_player= info_nickname_txt , score=score_p});
					} 
				}

				// Highest score first; equal scores keep list order, so networked players stay
				// ahead of bots.
				var listSortedByScore = from s in info_player_db orderby s.score descending select s;
			
				int db_ = 0;
				for (db_ = 0; db_ < listSortedByScore.Count(); db_++) {
					// With 5 entries, top 3 and 5 text slots, slots 0 to 2 are filled and the next
					// loop clears slots 3 and 4.
					if (db_ == top) {
						break;
					}
					info_player_obj [db_].GetComponent<Text> ().text = string.Format("{0} - {1}",listSortedByScore.ElementAt (db_).info_player,  listSortedByScore.ElementAt (db_).score);
				}
				for (; db_ < info_player_obj.Length; db_++) {
					info_player_obj [db_].GetComponent<Text>().text = string.Empty;
				}
			} else {
				info_player_obj [0].GetComponent<Text> ().text = PhotonNetwork.connectionStateDetailed.ToString();
		
			}
			yield return new WaitForSeconds (3f);
		}
	}
	public struct Table_score
	{
		public string info_player;
		public int score;
	}
    #endregion
}
