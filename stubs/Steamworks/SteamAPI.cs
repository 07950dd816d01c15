// Stands in for Steamworks.NET's SteamAPI: there are no callbacks to run.
namespace Steamworks {
	public static class SteamAPI {
		/// <summary>
		/// Empty here, while Steamworks.NET's RunCallbacks dispatches pending Steam callbacks.
		/// </summary>
		public static void RunCallbacks(){
		}
	}
}
