using UnityEngine;

public class html_adsOff : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Calls the hosting page's JavaScript function "offVideoAds" with "offVideo".
        Application.ExternalCall("offVideoAds", "offVideo");
    }

}
