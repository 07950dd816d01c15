/*
 * Root XML save record: fatigue, hunger, dayNumber, winter and campOn as attributes, then the
 * inventory items and the saved camps.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("SaveContainer")]
public class SaveContainer
{
	public const string CONTINUE_GAME_FILE = "/continueGame.xml";

	[XmlAttribute("fatigue")]
	public float fatigue;

	[XmlAttribute("hunger")]
	public float hunger;

	[XmlAttribute("dayNumber")]
	public int dayNumber;

	[XmlAttribute("winter")]
	public bool winter;

	[XmlAttribute("campOn")]
	public int campOn;

	public List<SaveInventoryItem> inventoryItems = new List<SaveInventoryItem>();

	public List<SaveCamp> camps = new List<SaveCamp>();

	public void addSaveCamp(SaveCamp camp)
	{
		// Camp names act as keys: saving a camp whose name is already listed replaces that entry
		// in place, so saving the same camp twice keeps one entry.
		int index = camps.FindIndex (c => c.name == camp.name);
		if (index >= 0) {
			camps[index] = camp;
		} else {
			camps.Add (camp);
		}
	}

	public SaveCamp getCampId(string name)
	{
		return camps.Find (c => c.name == name);
	}
}
