/*
 * Shows the AdMob banner "defaultBanner" at the bottom center when the scene starts.
 */
using UnityEngine;

public class admob_bannerOver : MonoBehaviour {

	// Use this for initialization
	void Start () {
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }
	
}
