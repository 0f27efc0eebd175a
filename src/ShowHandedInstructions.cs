/*
 * Turns on the Left instruction object when GlobalState.reverseMouse is set and the Right one
 * otherwise, and deactivates neither.
 */
using UnityEngine;

public class ShowHandedInstructions : MonoBehaviour {

	public GameObject Left;
	public GameObject Right;

	// Use this for initialization
	void Start () {
		if (GlobalState.reverseMouse) {
			Left.SetActive (true);
		} else {
			Right.SetActive (true);
		}
	}

}
