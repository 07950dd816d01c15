/*
 * Holds a dropped item for XML saving: item id, stack total, and a world position stored as x/y/z
 * attributes.
 */
using System.Xml.Serialization;
using UnityEngine;

public class SaveDroppedItem
{
	[XmlAttribute("itemId")]
	public int itemId;

	[XmlAttribute("total")]
	public int total;

	[XmlAttribute("x")]
	public float x;

	[XmlAttribute("y")]
	public float y;

	[XmlAttribute("z")]
	public float z;

	public SaveDroppedItem (int itemId, int total, float x, float y, float z)
	{
		this.itemId = itemId;
		this.total = total;
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>
	/// The empty constructor lets XmlSerializer create instances while reading.
	/// </summary>
	public SaveDroppedItem ()
	{
		
	}

	public Vector3 getPosition()
	{
		return new Vector3 (x, y, z);
	}
}
