/*
 * Stores an inventory entry's item id and count as XML attributes, with an empty constructor for
 * XmlSerializer.
 */
using System.Xml.Serialization;
using UnityEngine;

public class SaveInventoryItem
{
	[XmlAttribute("itemId")]
	public int itemId;

	[XmlAttribute("total")]
	public int total;


	public SaveInventoryItem (int itemId, int total)
	{
		this.itemId = itemId;
		this.total = total;
	}

	public SaveInventoryItem ()
	{
		
	}
}
