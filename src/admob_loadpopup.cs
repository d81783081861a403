/*
 * Preloads an AdMob interstitial 2 s after start, which ConnectAndJoinRandom.AdsShow can later
 * show.
 */
using UnityEngine;
using System.Collections;

public class admob_loadpopup : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(loadpopup());
	}

    IEnumerator loadpopup()
    {
        yield return new WaitForSeconds(2f);
        admob.Admob.Instance().loadInterstitial();

    }
	
}
