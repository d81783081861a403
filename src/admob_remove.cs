using UnityEngine;

public class admob_remove : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Removes the banner shown under the name "defaultBanner".
        admob.Admob.Instance().removeBanner("defaultBanner");
    }
	
}
