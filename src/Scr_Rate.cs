/*
 * Opens the store page for the current platform: the App Store link on iPhone and OSXWebPlayer,
 * and the Play Store link everywhere else, Android included.
 */
using UnityEngine;

public class Scr_Rate : MonoBehaviour {

	public void btnRate()
	{
        if(Application.platform == RuntimePlatform.Android){
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        }else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
            Application.OpenURL("https://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_APP_ID&mt=8");
		}else{
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
		}
	}
}
