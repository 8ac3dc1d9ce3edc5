// Stand-in for the AdMob interstitial manager on mainManager: there is no ad network here, so it
// logs the request and shows no ad.
using UnityEngine;

public class admobInterstitialManager : MonoBehaviour {
	public void interstitialShow(string mode,GameObject obj){
		Debug.Log ("interstitial " + mode + " (no ad shown)");
	}
}
