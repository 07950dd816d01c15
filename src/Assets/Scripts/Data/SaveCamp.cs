/*
 * Holds one camp's saved state for XmlSerializer: its name, fire level and flame flags as
 * attributes, plus its dropped items, grid items and objects.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class SaveCamp
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("fire")]
	public float fire;

	[XmlAttribute("onFire")]
	public bool onFire;

	[XmlAttribute("onEmbers")]
	public bool onEmbers;

	public List<SaveDroppedItem> droppedItems = new List<SaveDroppedItem>();

	public List<SaveGridItem> gridItems = new List<SaveGridItem>();

	public List<SaveObject> objects = new List<SaveObject>();
}
