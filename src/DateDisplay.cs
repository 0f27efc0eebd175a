/*
 * Shows the current time and a weekday plus month-day label, and refreshes both only when
 * GlobalState.timeOfDay changes. Its canvas group fades in as the mouse moves away from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script for displaying on screen indications of current date and time
/// </summary>
public class DateDisplay : MonoBehaviour {

	public Text displayText;
	public Text labelText;
	public CanvasGroup cGroup;

	private float width;
	private float screenWidth;
	private float ratio;

	private int lastTime;

	void Start () {
		if (cGroup == null) {
			cGroup = this.GetComponent<CanvasGroup> ();
		}

		width = this.GetComponent<RectTransform> ().rect.width / 2;
		screenWidth = Screen.width;
		// Alpha is (mouse distance minus half the width) times 5 over screen width; on a
		// 1000-pixel screen with a 200-wide rect, a mouse 140 pixels away gives 40 × 0.005 = 0.2,
		// and one inside 100 gives 0.
		ratio = 5.0f / Screen.width;
		displayText.text = GlobalState.currentDate.ToShortTimeString();
		labelText.text = GlobalState.currentDate.DayOfWeek.ToString() + " " + GlobalState.currentDate.ToString("M");
		lastTime = GlobalState.timeOfDay;
	}

	void Update () {
		// The ratio and half-width are recomputed only when the screen width changes.
		if (Screen.width != screenWidth) {
			width = this.GetComponent<RectTransform> ().rect.width / 2;
			screenWidth = Screen.width;
			ratio = 5.0f / Screen.width;
		}

		float distance = Vector3.Distance (Input.mousePosition, transform.position);
		distance = distance - width;
		if (distance < 0.0f) {
			distance = 0.0f;
		}
		cGroup.alpha = distance * ratio;

		if (lastTime != GlobalState.timeOfDay) {
			displayText.text = GlobalState.currentDate.ToShortTimeString();
			labelText.text = GlobalState.currentDate.DayOfWeek.ToString() + " " + GlobalState.currentDate.ToString("M");
			lastTime = GlobalState.timeOfDay;
		}
	}
}
