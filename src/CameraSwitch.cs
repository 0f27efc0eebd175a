/*
 * Sits on a trigger that holds the scene's camera objects. ManualSwitch shows the camera at the
 * given index and hides the others.
 */
using UnityEngine;

public class CameraSwitch : MonoBehaviour {

	public GameObject[] cameras;

	public void ManualSwitch (int index) {
		for (int i = 0; i < cameras.Length; i++) {
			cameras [i].SetActive (i == index);
		}
	}
}
