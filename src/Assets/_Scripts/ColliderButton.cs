/*
 * Serialized per-frame state of one on-screen button, updated by InputController from pointer hits
 * on its collider.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ColliderButton {

	public string buttonName;
	public Collider2D collider;

	public bool onDown;
	public bool onUp;
	public bool held;

}
