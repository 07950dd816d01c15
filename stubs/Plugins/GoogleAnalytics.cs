// Stands in for the GoogleAnalytics plugin: logScreen prints the screen name.
public static class GoogleAnalytics {
	public static void logScreen(string screenName){
		UnityEngine.Debug.Log("GoogleAnalytics screen: " + screenName);
	}
}
