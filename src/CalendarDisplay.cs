/*
 * Shows a calendar panel that steps through the days of the month from startDay to lastDay, with
 * the date, the weekday and the first discovered bill due on the shown day. Show opens the panel
 * for today and claims GlobalState.isInMenu. Hide closes the panel and releases the flag, except
 * while a conversation runs. AdvanceDay and ReduceDay move one day and call SetUpDay, which sets
 * the arrow buttons and searches GlobalState.bills. PayBill only opens a conversation. Update
 * watches the global bill's paid flag, so a payment made during that conversation updates the
 * panel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Script for displaying a calendar of dates and the bills due on them
/// </summary>
public class CalendarDisplay : MonoBehaviour {

	public Text dateText;
	public Text dayText;
	public Text titleText;
	public Text amountText;

	public GameObject ForwardButton;
	public GameObject BackwardButton;

	public GameObject calendarRoot;

	/// <summary>
	/// Day-of-month bounds for browsing; the arrow buttons hide at these ends and the step methods
	/// refuse to pass them.
	/// </summary>
	public int startDay = 13;
	public int lastDay = 21;

	public int currentDay;

	/// <summary>
	/// Bill on show and its index in GlobalState.bills, or -1 with a placeholder bill when the
	/// shown day has none.
	/// </summary>
	Bill currentBill;
	int globalBillIndex;

	public Conversation paidAlready;

	// Use this for initialization
	void Start () {

		currentBill = new Bill (string.Empty, -1f, GlobalState.currentDate, GlobalState.currentDate, false);
		globalBillIndex = -1;
	}

	// Update is called once per frame
	void Update () {

		if (globalBillIndex != -1) {
			// currentBill is rebuilt only when its paid flag differs from the global entry, so the
			// text changes only after a payment and not on every frame.
			if (currentBill.paid != GlobalState.bills [globalBillIndex].paid) {
				currentBill = new Bill (GlobalState.bills [globalBillIndex]);
				titleText.text = currentBill.displayName;
				if (currentBill.paid) {
					titleText.text += "\nPAID";
					amountText.text = string.Empty;
				} else {
					amountText.text = currentBill.amount.ToString ("C");
				}
			}
		}
	}

	public void Hide() {
		if (GlobalState.isInConversation) {
			return;
		}
		calendarRoot.SetActive (false);
		GlobalState.isInMenu = false;
	}

	public void Show() {
		// Does nothing if another menu already holds isInMenu, and always reopens on today's date.
		if (!GlobalState.isInMenu) {
			GlobalState.isInMenu = true;
			currentDay = GlobalState.currentDate.Day;
			dateText.text = GlobalState.currentDate.ToString ("MMMMM dd");
			dayText.text = GlobalState.currentDate.DayOfWeek.ToString ();
			SetUpDay ();
			calendarRoot.SetActive (true);
		}
	}

	public void AdvanceDay() {
		if (currentDay == lastDay) {
			return;
		}
		if (GlobalState.isInConversation) {
			return;
		}
		currentDay = currentDay + 1;
		// Offset from today in days, for example today the 15th and currentDay 16 gives 1, so the
		// labels show tomorrow.
		float offSet = currentDay - GlobalState.currentDate.Day;
		dateText.text = (GlobalState.currentDate.AddDays (offSet)).ToString ("MMMMM dd");
		dayText.text = GlobalState.currentDate.AddDays (offSet).DayOfWeek.ToString ();

		SetUpDay ();
	}

	public void ReduceDay() {
		if (currentDay == startDay) {
			return;
		}
		if (GlobalState.isInConversation) {
			return;
		}
		currentDay = currentDay - 1;
		float offSet = currentDay - GlobalState.currentDate.Day;
		dateText.text = (GlobalState.currentDate.AddDays (offSet)).ToString ("MMMMM dd");
		dayText.text = GlobalState.currentDate.AddDays (offSet).DayOfWeek.ToString ();
		
		SetUpDay ();
	}

	void SetUpDay() {
		// Enable/disable buttons
		if (currentDay == lastDay) {
			ForwardButton.SetActive (false);
		} else {
			ForwardButton.SetActive (true);
		}
		if (currentDay == startDay) {
			BackwardButton.SetActive (false);
		} else {
			BackwardButton.SetActive (true);
		}

		// Check for due bill
		currentBill = new Bill (string.Empty, -1f, GlobalState.currentDate, GlobalState.currentDate, false); // Dummy placeholder value if no bill exists
		globalBillIndex = -1;
		// The first discovered bill whose dueDay matches wins because of the break; another bill
		// due the same day is never shown.
		for (int i = 0; i < GlobalState.bills.Length; i++) {
			if (GlobalState.bills [i].discovered) {
				if (GlobalState.bills [i].dueDay == currentDay) {
					globalBillIndex = i;
					currentBill = new Bill (GlobalState.bills [i]);
					break;
				}
			}
		}
		if (globalBillIndex == -1) {
			titleText.text = string.Empty; // Dummy text to obscure empty bill
			amountText.text = string.Empty;
		} else { // There is a bill due on this day, so we show the title and amount
			titleText.text = currentBill.displayName;
			if (currentBill.paid) {
				titleText.text += "\nPAID";
				amountText.text = string.Empty;
			} else {
				amountText.text = currentBill.amount.ToString ("C");
			}
		}
	}

	public void PayBill() {
		if (GlobalState.isInConversation) {
			return;
		}
		if (currentBill.paid) {
			MessageFunctions.textBox.DisplayConversation (paidAlready);
			return;
		}
		// Funds equal to the amount are enough: with 50 in funds, a bill of 50 opens payConv but a
		// bill of 60 opens cannotPayConv.
		if (GlobalState.currentFunds < currentBill.amount) {
			MessageFunctions.textBox.DisplayConversation (currentBill.cannotPayConv);
			return;
		} else {
			MessageFunctions.textBox.DisplayConversation (currentBill.payConv);
		}
	}
}
