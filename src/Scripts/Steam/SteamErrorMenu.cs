using System;
using UnityEngine;

public class SteamErrorMenu : MonoBehaviour
{
	public TextMesh tvErrorMessage;
	public int length = 15;

	void Start()
	{
		SteamDetails details = FindObjectOfType<SteamDetails> ();
		// With no SteamDetails present, an empty message is shown.
		setErrorMessage (details == null ? string.Empty : details.validMessage);
	}

	void Update()
	{
		// Enter pressed or Exit released quits the application.
		if (InputController.instance.enter.onDown || InputController.instance.getButton ("Exit").onUp) 
		{
			Application.Quit ();
		}
	}

	public void setErrorMessage(string message)
	{
		// Wraps on spaces to at most length characters per line, and a word longer than that keeps
		// a line to itself. E.g. "ab cd ef" at 6 gives "ab cd\nef".
		string resolved = ResolveTextSize (message, length);
		tvErrorMessage.text = resolved;
	}

	///
	/// Split text
	/// 
	private string ResolveTextSize(string input, int lineLength)
	{

		// Split string by char " "         
		string[] words = input.Split(" "[0]);

		// Prepare result
		string result = string.Empty;

		// Temp line string
		string line = string.Empty   ;

		// for each all words     
		foreach (string s in words)
		{
			// Append current word into line
			string temp = line + " " + s;

			// If line length is bigger than lineLength
			if (temp.Length > lineLength)
			{

				// Append current line into result
				result += line + "\n";
				// Remain word append into new line
				line = s;
			}
			// Append current word into line
			else
			{
				// Only the first line gets a leading space, which the final Substring strips;
				// later lines start at the word itself.
				line = temp;
			}
		}

		// Append last line into result   	
		result += line;

		// Remove first " " char
		return result.Substring(1, result.Length-1);
	}
}
