// Stands in for Unity Ads (UnityEngine.Advertisements): every ad is ready once initialized, is printed and ends Finished.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode = false){
			initialized = true;
		}

		public static bool isReady(string zoneId = null){
			return initialized;
		}

		public static void Show(string zoneId = null, ShowOptions options = null){
			Debug.Log("Unity Ads shows an ad: " + zoneId);
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
