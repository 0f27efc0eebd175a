/*
 * Shows GlobalState.currentFunds as currency and fades its canvas group by mouse distance, using
 * the same rule as the date display.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script for displaying on screen indications of current money
/// </summary>
public class MoneyDisplay : MonoBehaviour {

	public Text displayText;
	public CanvasGroup cGroup;

	private float width;
	private float screenWidth;
	private float ratio;

	private float lastFunds;

	void Start () {
		if (cGroup == null) {
			cGroup = this.GetComponent<CanvasGroup> ();
		}

		width = this.GetComponent<RectTransform> ().rect.width / 2;
		screenWidth = Screen.width;
		ratio = 5.0f / Screen.width;
		// The "C" format uses the current culture's currency symbol and decimals.
		displayText.text = GlobalState.currentFunds.ToString("C");
		lastFunds = GlobalState.currentFunds;
	}

	void Update () {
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

		// The text is rewritten whenever current funds differ from lastFunds, which is set only in
		// Start.
		if (lastFunds != GlobalState.currentFunds) {
			displayText.text = GlobalState.currentFunds.ToString("C");
		}
	}
}
