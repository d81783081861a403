/*
 * Waits 3 s after start, then shows the "defaultBanner" AdMob banner at the bottom center.
 */
using UnityEngine;
using System.Collections;

public class ads_banner : MonoBehaviour {

	void Start ()
    {
        StartCoroutine(banner());
    }

    IEnumerator banner()
    {
        yield return new WaitForSeconds(3f);
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }

}
