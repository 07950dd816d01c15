/*
 * Stores an x/y pair as XML attributes, with an empty constructor for XmlSerializer.
 */
using System.Xml.Serialization;


public class SaveGridItem 
{
	[XmlAttribute("x")]
	public float x;

	[XmlAttribute("y")]
	public float y;

	public SaveGridItem (float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public SaveGridItem ()
	{
		
	}
}
