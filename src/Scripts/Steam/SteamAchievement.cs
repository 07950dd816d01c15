/*
 * Describes one achievement as inspector data. It records which achievement it is and whether it
 * is earned, and whether it unlocks in one shot or from a stat. It also holds the linked stat,
 * progress points and a max value. getApiName maps the achievement type to the name string used
 * with the Steam user stats API.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SteamAchievement
{
	public AchieveType acheiveType;
	public bool acheived;
	public AcheiveStyle acheiveStyle;
	public SteamStat.StatType stat;
	public int[] indicateProgress;

	public int maxValue;

	public enum AchieveType
	{
		FireStarted, CraftItem, Trapper, MountainMan, LumberJack, Timber, Forger, BowHunter, SeasonGreetings, FoxSlayer
	}

	public enum AcheiveStyle
	{
		OneShot, StatBased
	}


	public string getApiName()
	{
		switch (acheiveType) {
		case AchieveType.FireStarted : return "fire_starter_ach";
		case AchieveType.CraftItem : return "craft_item_ach";
		case AchieveType.Trapper : return "trapper_ach";
		case AchieveType.MountainMan : return "mountain_man_ach";
		case AchieveType.LumberJack : return "lumber_jack_ach";
		case AchieveType.Timber : return "timber_ach";
		case AchieveType.Forger : return "forge_ach";
		case AchieveType.BowHunter : return "bow_hunter_ach";
		case AchieveType.SeasonGreetings : return "season_greetings_ach";
		case AchieveType.FoxSlayer : return "fox_slayer_ach";                                   
		}
		// Reached only when an integer outside the declared AchieveType values is cast in; the
		// caller then gets an empty string.
		return string.Empty;
	}
}
