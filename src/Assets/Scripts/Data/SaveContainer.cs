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
		for (int i = 0; i < camps.Count; i++) {
			if (camps[i].name == camp.name) {
				camps[i] = camp;
				return;
			}
		}
		camps.Add (camp);
	}

	public SaveCamp getCampId(string name)
	{
		for (int i = 0; i < camps.Count; i++) {
			if (camps[i].name == name) {
				return camps[i];
			}
		}
		return null;
	}
}
