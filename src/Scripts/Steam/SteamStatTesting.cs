/*
 * Button handlers for stepping through Steam user stats by hand: request stats, read two stats and
 * their achievements, raise a stat locally, store, unlock, run callbacks and reset. Each handler
 * first checks SteamManager.Initialized. It then writes the outcome or a not-initialized notice to
 * one Text field.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamStatTesting : MonoBehaviour
{
	public Text tvResult;

	public void stepOneRequestCurrentStats()
	{
		if (SteamManager.Initialized) 
		{
			// Returns whether the request was sent; the stats arrive later through a callback, so
			// reads belong to a later step.
			bool result = SteamUserStats.RequestCurrentStats ();
			notifyGUI ("Requested: " + result);
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void stepTwoIterate()
	{
		if (SteamManager.Initialized) 
		{
			int fireStarted = 0;
			// The bool result of GetStat is ignored, so a failed read cannot be told apart from a
			// real value.
			SteamUserStats.GetStat ("fire_started", out fireStarted);

			int itemsCrafted = 0;
			SteamUserStats.GetStat ("items_crafted", out itemsCrafted);

			bool fireAch = false;
			SteamUserStats.GetAchievement ("fire_starter_ach", out fireAch);

			bool craftAch = false;
			SteamUserStats.GetAchievement ("craft_item_ach", out craftAch);

			notifyGUI("Fires(" + fireAch + "): " + fireStarted + ", Items(" + craftAch + "): " + itemsCrafted);
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void stepThreeSetFireStatLocal()
	{
		if (SteamManager.Initialized) 
		{
			int fireStarted = 0;
			SteamUserStats.GetStat ("fire_started", out fireStarted);

			// Changes only the local copy, for example 4 becomes 5; it reaches the server only
			// after StoreStats.
			SteamUserStats.SetStat ("fire_started", fireStarted +1);

			notifyGUI("New Stat(fire_started): " + (fireStarted + 1));
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void stepThreeSetCraftStatLocal()
	{
		if (SteamManager.Initialized) 
		{
			int itemsCrafted = 0;
			SteamUserStats.GetStat ("items_crafted", out itemsCrafted);

			SteamUserStats.SetStat ("items_crafted", itemsCrafted + 1);

			notifyGUI("New Stat(items_crafted): " + (itemsCrafted + 1));
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void stepFourStoreStats()
	{
		if (SteamManager.Initialized) 
		{
			// True means the upload was queued, not that it succeeded.
			bool result = SteamUserStats.StoreStats ();
			notifyGUI ("Store Requested: " + result);
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void stepFiveSetFireAcheivement()
	{
		if (SteamManager.Initialized) 
		{
			// Unlocks the achievement locally; StoreStats sends it to the server.
			bool result = SteamUserStats.SetAchievement ("fire_starter_ach");
			notifyGUI ("Acheivment(fire_starter_ach) Set Requested: " + result);
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void stepFiveSetCraftAcheivement()
	{
		if (SteamManager.Initialized) 
		{
			bool result = SteamUserStats.SetAchievement ("craft_item_ach");
			notifyGUI ("Acheivment(craft_item_ach) Set Requested: " + result);
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void runCallbacks()
	{
		if (SteamManager.Initialized) 
		{
			// Dispatches pending Steam callbacks, such as stats-received or stats-stored results.
			SteamAPI.RunCallbacks ();
			notifyGUI ("Ran Callbacks");
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void clearStats()
	{
		if (SteamManager.Initialized) 
		{
			// Passing true clears achievements as well as stats.
			bool result = SteamUserStats.ResetAllStats (true);
			notifyGUI ("Reset Stats: " + result);
		} 
		else 
		{
			notifyGUI ("Steam Manager Not Init");
		}
	}

	public void notifyGUI(string message)
	{
		tvResult.text = message;
	}
}
