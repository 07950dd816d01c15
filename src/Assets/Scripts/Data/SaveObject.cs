/*
 * Holds one placed world object for XML saving: a numeric id, a position, and one free-form string
 * attribute. Callers can read that attribute back as an int or a bool, with a fallback value.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;


public class SaveObject 
{
	[XmlAttribute("x")]
	public float x;

	[XmlAttribute("y")]
	public float y;

	[XmlAttribute("z")]
	public float z;

	[XmlAttribute("objectId")]
	public int objectId;

	[XmlAttribute("attribute1")]
	public string attribute1;



	public enum Object
	{
		TreeA,
		TreeB,
		TreeC,
		TreeD,
		BerryBush,
		BunnyHole,
		GrassClump,
		FallenTree,
		Butterfly,
		BigRock,
		Flower,
		Rock,
		Fox,
		Trap,
		Squirrel,
		Fireweed,
		Snare,
		FlintRock
	}

	public SaveObject ()
	{
		
	}

	public SaveObject (int objectId, string attribute1, Vector3 pos)
	{
		this.objectId = objectId;
		this.attribute1 = attribute1;


		this.x = pos.x;
		this.y = pos.y;
		this.z = pos.z;
	}

	public Vector3 getPosition()
	{
		return new Vector3 (x, y, z);
	}

	/// <summary>
	/// Returns defaultInt when attribute1 is null or is not an integer, so "12" gives 12 and "abc"
	/// gives the default.
	/// </summary>
	public int getAttribute1Int(int defaultInt)
	{
		int  result;
		bool success = int.TryParse(attribute1, out result);

		return success ? result : defaultInt;
	}

	/// <summary>
	/// bool.TryParse accepts "true" or "false" in any letter case; anything else, including null,
	/// gives defaultBool.
	/// </summary>
	public bool getAttribute1Bool(bool defaultBool)
	{
		bool result;
		bool success = bool.TryParse(attribute1, out result);

		return success ? result : defaultBool;
	}
}
