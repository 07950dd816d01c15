// Stands in for the AdMob plugin: requestInterstital makes one interstitial ready, displayInterstital prints it and uses it up.
public static class AdMob {
	static string interstitial;

	public static void init(string androidPublisherId, string iosPublisherId){
	}

	public static void requestInterstital(string androidAdUnitId, string iosAdUnitId){
		interstitial = androidAdUnitId;
	}

	public static bool isInterstitalReady(){
		return interstitial != null;
	}

	public static void displayInterstital(){
		if (interstitial == null)
			return;
		UnityEngine.Debug.Log("AdMob shows an interstitial: " + interstitial);
		interstitial = null;
	}
}
