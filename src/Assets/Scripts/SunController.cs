/*
 * Shared sun angles, in degrees, that shadows read for their tilt.
 */
using UnityEngine;

public static class SunController {

	public static float xRotation = 0;
	public static float yRotation = 0;
}
