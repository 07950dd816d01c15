/*
 * Opens the cabin menu when a collider tagged PlayerFeet enters this trigger.
 */
using UnityEngine;

public class OnRunIntoDoorConroller : MonoBehaviour {

    public OnRunIntoDoorConroller()
    {

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "PlayerFeet")
        {
            MainMenuController.instance.openCabinMenu();
        }
    }
}
