// Stand-in for the admob plug-in (an ad service, not rebuilt): it prints what it would show and
// keeps whether an interstitial is loaded.
using UnityEngine;

namespace admob
{
    public class Admob
    {
        static Admob instance;
        bool interstitialReady;

        public static Admob Instance() => instance ?? (instance = new Admob());

        public void initAdmob(string bannerID, string fullID) => Debug.Log("Admob: init " + bannerID + ", " + fullID);

        public void loadInterstitial()
        {
            // Ready at once and nothing is fetched, whereas the plug-in loads an ad over the
            // network first.
            interstitialReady = true;
            Debug.Log("Admob: interstitial loaded");
        }

        public bool isInterstitialReady() => interstitialReady;

        public void showInterstitial()
        {
            interstitialReady = false;
            Debug.Log("Admob: interstitial shown");
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName) =>
            Debug.Log("Admob: banner " + instanceName + " shown at " + position);

        public void removeBanner(string instanceName) => Debug.Log("Admob: banner " + instanceName + " removed");
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class AdPosition
    {
        public const int BOTTOM_CENTER = 5;
    }
}
