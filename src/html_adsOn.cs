using UnityEngine;

public class html_adsOn : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Calls the hosting page's JavaScript function "onVideoAds" with "onVideo".
        Application.ExternalCall("onVideoAds", "onVideo");
    }
	
}
