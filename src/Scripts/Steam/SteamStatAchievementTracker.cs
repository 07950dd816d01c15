/*
 * Static entry points for achievements and stats that forward to the singleton instance. They do
 * nothing when instance is null, so callers need no null check.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Steamworks;

public class SteamStatAchievementTracker : MonoBehaviour
{
	public static SteamStatAchievementTracker instance;

	public SteamStat[] stats;

	public SteamAchievement[] achievements;

	void Start()
	{
		// Destroy(this) removes only this component, not its GameObject.
		Destroy (this);
	}

	public static void triggerAcheivement(SteamAchievement.AchieveType acheiveType)
	{
		// The log runs before the instance check, so it appears even when nothing is forwarded.
		Debug.Log (acheiveType);

		if (instance != null) 
		{
			instance.triggerAcheivementSafe (acheiveType);
		}
	}

	private void triggerAcheivementSafe(SteamAchievement.AchieveType acheiveType)
	{
		
	}


	public static void addStat(SteamStat.StatType statType, int increment)
	{
		if (instance != null) 
		{
			instance.addStatSafe(statType, increment);
		}
	}

	public void addStatSafe(SteamStat.StatType statType, int increment)
	{
		
	}

	public static void storeStats()
	{
		if (instance != null) 
		{
			instance.storeStatsSafe ();
		}
	}

	public void storeStatsSafe()
	{
		
	}

	public void loadStats()
	{
		
	}

	private IEnumerator getStats()
	{
		yield return null;
	}

	public void resetStats()
	{
		
	}
}
