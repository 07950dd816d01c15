/*
 * Stores a snare's integer state for other scripts to read and set.
 */
using UnityEngine;

public class SnareController : MonoBehaviour {

	private int state = 0;

	public int getState(){
		return state;
	}

	public void setState(int state){
		this.state = state;
	}
}
