/*
 * Displays one inventory entry in a slot. Start gives the count text the HUD sorting layer one
 * step above the icon. It takes the icon from the "HUD" object's HUDController.inventorySprites,
 * indexed by the item's enum value, and tilts some icons. The count is shown only for totals of 2
 * or more, and Update refreshes it every frame because the total can change after Start.
 */
using UnityEngine;

public class InventoryItemIndex : MonoBehaviour
{
    public int startIndex;
    public InventoryItem item;

    public Transform shadow;
    public Transform amountTransform;
    public Transform spriteTransform;

    void Start()
    {
        amountTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
        // Draws the count one order above the icon so it sits on top.
        amountTransform.GetComponent<Renderer>().sortingOrder = spriteTransform.GetComponent<SpriteRenderer>().sortingOrder + 1;

        if (item.total < 2)
        {
            amountTransform.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            amountTransform.GetComponent<TextMesh>().text = item.total + "";
        }

        HUDController hudController = GameObject.Find("HUD").GetComponent<HUDController>();

        spriteTransform.GetComponent<SpriteRenderer>().sprite = hudController.inventorySprites[(int)item.item];
        switch (item.item)
        {
            case InventoryItem.Item.EnergyBar: case InventoryItem.Item.Bow: case InventoryItem.Item.Axe: case InventoryItem.Item.Stick: case InventoryItem.Item.Match: case InventoryItem.Item.Feather:
                // Tilts the icon 45° for these items.
                spriteTransform.localEulerAngles = new Vector3(0, 0, 45);
                break;
            case InventoryItem.Item.FishingPole:
                spriteTransform.localEulerAngles = new Vector3(0, 0, -45);
                break;
            case InventoryItem.Item.Arrow:
                // An Arrow already rotated loses 90°. An unrotated one is set to 45°.
                if(spriteTransform.localEulerAngles.z != 0)
                {
                    spriteTransform.localEulerAngles -= new Vector3(0, 0, 90);
                }
                else
                {
                    spriteTransform.localEulerAngles = new Vector3(0, 0, 45);
                }
                break;
        }
    }

    void Update()
    {
        if(item.total < 2)
        {
            amountTransform.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            amountTransform.GetComponent<Renderer>().enabled = true;
            amountTransform.GetComponent<TextMesh>().text = item.total + "";
        }
    }
}
