/*
 * Pairs a stat kind with an integer value that can be edited in the inspector, and maps the kind
 * to its Steam API stat name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SteamStat
{
	public StatType statType;

	public int value;

	public enum StatType
	{
		ItemsCrafted, AnimalsTrapped, ChoppedTrees, PlantsForged, BowKills, FoxKills, FeetWalked 
	}

	public string getApiName()
	{
		switch (statType) {
		case StatType.ItemsCrafted : return "items_crafted";
		case StatType.AnimalsTrapped : return "animals_trapped";
		case StatType.ChoppedTrees : return "chopped_trees";
		case StatType.PlantsForged : return "plants_forged";
		case StatType.BowKills : return "bow_kills";
		case StatType.FoxKills : return "fox_kills";
		case StatType.FeetWalked : return "feet_walked";                                           
		}
		// Reached only when an integer outside the declared StatType values is cast in.
		return string.Empty;
	}
}
