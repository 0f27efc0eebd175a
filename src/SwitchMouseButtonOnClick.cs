using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GameObject script for switching handedness at the menu.
/// </summary>
public class SwitchMouseButtonOnClick : MonoBehaviour {

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			GlobalState.reverseMouse = false;
		}
		if (Input.GetMouseButtonDown (1)) {
			GlobalState.reverseMouse = true;
		}
	}
}
