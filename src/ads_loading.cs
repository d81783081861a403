/*
 * Initializes AdMob with banner and interstitial unit IDs, preloads an interstitial, and loads the
 * "room_start" scene after 7 seconds.
 */
using UnityEngine;
using System.Collections;

public class ads_loading : MonoBehaviour {

	// Use this for initialization
	void Start () {
        admob.Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        admob.Admob.Instance().loadInterstitial();
        StartCoroutine(loadgo());
	
	}

    IEnumerator loadgo()
    {
        yield return new WaitForSeconds(7f);
        Application.LoadLevel("room_start");
    }

}
