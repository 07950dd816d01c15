/*
 * Holds one inventory entry, an Item kind with a count, and the rule for which items the two
 * restricted slots accept.
 */
using System;
using UnityEngine;

[System.Serializable]
public class InventoryItem
{
    public enum Item
    {
        Nothing,
        /// <summary>
        /// None is an alias for Nothing; both are 0. InventoryItemIndex uses the integer value as
        /// an index into the HUD sprite array, so the order here must match that array.
        /// </summary>
        None = Nothing,
        Axe,
        Log,
        Berry,
        Stick,
        Trap,
        RawRabbit,
        CookedRabbit,
        BigRock,
        Match,
        RawFox,
        CookedFox,
        Fur,
        Thread,
        Blanket,
        EnergyBar,
        SlingShot,
        Pebble,
        Bow,
        Arrow,
        FoxPelt,
        FoxHat,
        Snare,
        Fireweed,
        Rope,
        Feather,
        ArrowHead,
        FlintRock,
        FishingLure,
        EarthWorm,
        FishingPole,
        RawFish,
        CookedFish,
    }

    public Item item;
    public int total;
    public Transform droppedItem;
    
    public InventoryItem(Item item, int total)
    {
        this.item = item;
        this.total = total;
    }

    public InventoryItem()
    {
        this.item = Item.Nothing;
        this.total = 0;
    }

    /// <summary>
    /// Slots 9 and 10 take only Pebble, Arrow, FoxHat or EarthWorm. Every other slot number accepts
    /// any item.
    /// </summary>
    public bool canGoInSlot(int slot)
    {
        if(slot == 9 || slot == 10)
        {
            switch (item)
            {
                case Item.Pebble:
                case Item.Arrow:
                case Item.FoxHat:
                case Item.EarthWorm:
                    return true;
                default:
                    return false;
            }
        }
        return true;
    }
}
