/*
 * Callback contract for objects that are told how far the current day has progressed.
 */
using UnityEngine;

public interface ProgressListener
{
	void onDayProgress(float progress);
}
