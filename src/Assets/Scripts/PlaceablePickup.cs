/*
 * Lets a placed world object be dragged back into the HUD inventory. Update watches for a press on
 * this object within grabDroppedItemDistance of the HUD. It opens the inventory when canDoAction
 * is false and then starts pickUpItem. That routine moves the object with the pointer, then stacks
 * it into or fills the closest slot, or returns it to its spot. A set trap or a snare is instead
 * swapped for a new dropped item that the HUD starts dragging. onPickup and onDrop are empty hooks
 * for subclasses.
 */
using UnityEngine;
using System.Collections;

public class PlaceablePickup : MonoBehaviour
{

    public HUDController hudController;
    public InventoryItem item;
    public bool pickingUp = false;
    // Use this for initialization
    public virtual void Start()
    {
        hudController = GameObject.Find("HUD").transform.GetComponent<HUDController>();
    }

    // Update is called once per frame
    void Update()
    {
        // pickingUp keeps a second drag from starting while one is in progress.
        if (!pickingUp && InputController.instance.displayInput.main.onDown && Vector2.Distance(transform.position, hudController.transform.position) < hudController.grabDroppedItemDistance)
        {
            // Proceeds only if the first collider under the pointer belongs to this object.
            if (Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point),Vector2.zero).transform == this.transform)
            {
                if(hudController.open)
                {
                    StartCoroutine(pickUpItem());
                }else if (!hudController.canDoAction())
                {
                    hudController.openInventory();
                    StartCoroutine(pickUpItem());
                }
            }
        }

    }
    public virtual void onPickup()
    {

    }
    public virtual void onDrop()
    {

    }
    IEnumerator pickUpItem()
    {
        Debug.Log("Pick Up Item");
        if (GetComponent<TrapController>() != null && GetComponent<TrapController>().state == TrapController.TrapState.Set)
        {
            Transform newObject = hudController.createDroppedItem(new InventoryItem(InventoryItem.Item.Trap, 1), this.transform.position, false);
            hudController.startDragingObject(newObject);
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame and stops this coroutine, so the code
            // below does not run for traps and snares.
            yield return null;
        }
        if (GetComponent<SnareController>() != null)
        {
            Transform newObject = hudController.createDroppedItem(new InventoryItem(InventoryItem.Item.Snare, 1), this.transform.position, false);
            hudController.startDragingObject(newObject);
            Destroy(this.gameObject);
            yield return null;
        }
        pickingUp = true;

        this.onPickup();

        Vector3 orginalPosition = transform.position;

        // Moved to the HUD layer so it draws over the inventory while dragged; the shadow is
        // hidden meanwhile.
        GetComponent<Renderer>().sortingLayerName = "HUD";
        GetComponent<Renderer>().sortingOrder = hudController.itemSortingLayer;
        transform.GetComponent<ShadowCreator>().setActive(false);
        // Follows the pointer, keeping its own z, while the press is held and the inventory stays
        // open.
        while(InputController.instance.displayInput.main.held && hudController.open)
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point);
            transform.position = new Vector3(point.x, point.y, transform.position.z);
            yield return null;
        }
        int index = hudController.findClosestSlot(transform.position,item);
        if(index != -1 && hudController.open)
        {
            if(hudController.items[index].item == item.item)
            {hudController.items[index].total++;
                yield return null;
                hudController.redrawInventory();
                Destroy(this.gameObject);

            }else if(hudController.items[index].item == InventoryItem.Item.None)
            {
                hudController.items[index] = item;
                yield return null;
                hudController.redrawInventory();
                Destroy(this.gameObject);
            }
        }
        // Also runs after a successful placement, since the destroyed object remains until frame
        // end, so onDrop is called in every case.
        transform.position = orginalPosition;
        transform.GetComponent<ShadowCreator>().setActive(true);
        GetComponent<Renderer>().sortingLayerName = "GroundObjects";
        GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt((transform.position.y) * -10);
        pickingUp = false;

        this.onDrop();
    }


    




}
