/*
 * A persistent singleton that holds version info and an error message. setInvalidVersion stores
 * the message and loads the SteamError scene asynchronously, and that scene's menu reads the
 * message back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SteamDetails : MonoBehaviour
{
	public static SteamDetails instance;

	public string versionName = "0.1.BETA";

	public GameObject canvas;

	public DebugLevel debugLevel;

	public Text tvVersion;
	public Text tvSteamUser;

	public string validMessage = string.Empty;

	void Start()
	{
		// A later copy destroys itself, so the first instance, kept across scene loads, stays the
		// only one.
		if (instance != null) 
		{
			Destroy (this.gameObject);
		}
		else 
		{
			instance = this;
			DontDestroyOnLoad (this.gameObject);

			canvas.SetActive (false);
		}
	}

	public void setInvalidVersion(string message)
	{		
		validMessage = message;
		StartCoroutine (loadLevel ("SteamError"));
	}

	private IEnumerator loadLevel(string levelName)
	{
		AsyncOperation async = Application.LoadLevelAsync (levelName);
		// Yielding the AsyncOperation resumes the coroutine only after the scene has finished
		// loading.
		yield return async;
		Debug.Log ("Loading complete");
	}

	public enum DebugLevel
	{
		Full, Version, None
	}
}
