/*
 * Shows one-time tutorial hints. During the day, a coroutine checks once a second whether daily
 * distance, fatigue, hunger or day number have crossed set thresholds. For each hint whose
 * PlayerPrefs flag is still 0, it sets the flag and shows a long thought message. The public
 * methods set the same flags, so calling one also stops that hint; the flags persist between
 * sessions.
 */
using UnityEngine;
using System.Collections;

public class PlayerNudger : MonoBehaviour
{
    public PlayerController playerController;

    public static PlayerNudger instance;

    // Use this for initialization
    void Start()
    {
        instance = this;
        StartCoroutine(nudgePlayer());
    }

    IEnumerator nudgePlayer()
    {
        while (true)
        {
            // Checks are skipped while DayController is missing or at night, but the loop keeps
            // ticking.
            if (DayController.instance != null &&
                !DayController.instance.night)
            {
                #region old nudges

                // Each flag is set before its message, so every hint appears at most once.
                if (playerController.totalDailyDistance > 50 && PlayerPrefs.GetInt("NUDGE_Performed_Action") == 0)
                {
                    performedAnAction();
                    ThoughtController.instance.showMessage("Click Objects To Attempt To Interact With Your Equipped Object", ThoughtController.DisplayLength.Long);
                }
                if (DayController.instance.fatigue.value < 40 && PlayerPrefs.GetInt("NUDGE_Open_Inventory") == 0)
                {
                    openedInventory();
                    ThoughtController.instance.showMessage("Click \"E\" Or The Player To Open Your Inventory", ThoughtController.DisplayLength.Long);
                }
                if (DayController.instance.hunger.value < 40 && PlayerPrefs.GetInt("NUDGE_Eat_Food") == 0)
                {
                    hasEatObject();
                    ThoughtController.instance.showMessage("You Can Drag Edible Items On To Your Player To Consume", ThoughtController.DisplayLength.Long);
                }
                if (DayController.instance.dayNumber > 0 && DayController.instance.fatigue.value < 30 && PlayerPrefs.GetInt("NUDGE_Change_Equip") == 0)
                {
                    equippedChange();
                    ThoughtController.instance.showMessage("Selet Keys 1-9 Or Select The Equipped Image To Change Equipped Slot", ThoughtController.DisplayLength.Long);
                }
                // && binds tighter than ||, so this holds on any day after 1, or on day 1 once
                // daily distance passes 100.
                if (DayController.instance.dayNumber > 1 ||
                    DayController.instance.dayNumber > 0 && playerController.totalDailyDistance > 100f)
				{
	                // The crafting hint also needs the inventory flag already set, either by the
	                // inventory hint or by openedInventory.
	                if(PlayerPrefs.GetInt("NUDGE_Craft_Open") == 0 && PlayerPrefs.GetInt("NUDGE_Open_Inventory") == 1)
	                {
	                    craftedOpen();
	                    ThoughtController.instance.showMessage("Expand The Crafting Menu In The Inventory To Craft", ThoughtController.DisplayLength.Long);
	                }
				}
                #endregion
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public void performedAnAction()
    {
        PlayerPrefs.SetInt("NUDGE_Performed_Action", 1);
    }

    public void hasEatObject()
    {
        PlayerPrefs.SetInt("NUDGE_Eat_Food", 1);
    }

    public void openedInventory()
    {
        PlayerPrefs.SetInt("NUDGE_Open_Inventory", 1);
    }

    public void equippedChange()
    {
        PlayerPrefs.SetInt("NUDGE_Change_Equip", 1);
    }

    public void craftedOpen()
    {
        PlayerPrefs.SetInt("NUDGE_Craft_Open", 1);
    }
}
