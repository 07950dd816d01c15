/*
 * Describes a crafting recipe: its required ingredients, a per-ingredient flag array, an output
 * and a map-pack requirement. canMake checks a set of slots against the ingredient list.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Recipe
{
    public InventoryItem[] items;
    public bool[] takeItem;
    public InventoryItem output;
    public bool mustHaveMapPack;

    /// <summary>
    /// Deep copy: fresh InventoryItem objects and a fresh flag array, so changing the copy leaves
    /// the source untouched. droppedItem is not copied.
    /// </summary>
    public Recipe(Recipe copy)
    {
        items = new InventoryItem[copy.items.Length];
        for(int i = 0; i < items.Length; i++)
        {
            this.items[i] = new InventoryItem(copy.items[i].item, copy.items[i].total);
        }

        takeItem = new bool[copy.takeItem.Length];
        for(int i = 0; i < takeItem.Length; i++)
        {
            this.takeItem[i] = copy.takeItem[i];
        }

        this.output = new InventoryItem(copy.output.item, copy.output.total);

        this.mustHaveMapPack = copy.mustHaveMapPack;
    }

    /// <summary>
    /// Two passes. The first rejects any slot holding an item the recipe does not list. The second
    /// sums each ingredient over all slots and fails if any total falls short. Example: a recipe
    /// needing 2 Stick passes with slots Stick 1 and Stick 1, but fails if a Berry is also present.
    /// </summary>
    public bool canMake(InventoryItem[] slots)
    {
        //if a slot has something in it that the recipe doesn't use, FALSE
        for(int i = 0; i < slots.Length; i++)
        {
            if(slots[i].item != InventoryItem.Item.Nothing)
            {
                bool cont = false;
                for(int j = 0; j < items.Length; j++)
                {
                    if(items[j].item == slots[i].item)
                    {
                        cont = true;
                    }
                }
                if(!cont)
                {
                    return false;
                }
            }
        }

        for (int i = 0; i < items.Length; i++)
        {
            int needed = items[i].total;
            for (int j = 0; j < slots.Length; j++)
            {
                if (slots[j].item == items[i].item)
                {
                    // Amounts add up across slots, so one ingredient may be split over several
                    // slots.
                    needed -= slots[j].total;
                }
            }
            if (needed > 0)
            {
                return false;
            }
        }
        return true;

    }
}
