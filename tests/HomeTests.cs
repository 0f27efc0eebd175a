/*
 * The home evenings, with the mailbox, the calendar and its bills, the bedroom door
 * and the date and money displays.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Sets up each home evening with Home, then drives it through Scenes.Use and Scenes.Play and
/// checks the console log, GlobalState and the calendar's texts. Funds start at 300 from
/// Fresh.Scene, so each payment is checked as a plain subtraction. Every calendar test reads the
/// mail before OpenCalendar, and the day-four test also marks the first two bills by hand.
/// </summary>
public class HomeTests {

	/// <summary>
	/// The scene name is the day minus 12, so day 13 gives HomeDay1 and day 16 gives HomeDay4. Day
	/// 13 has its own setup. Any other day gets the shared home setup plus a MessageScriptsHomeDay4
	/// whose groceriesDone talk is the line the day-four test later looks for.
	/// </summary>
	internal static StringWriter Home (int day) {
		StringWriter log = Fresh.Scene ("HomeDay" + (day - 12));
		if (day == 13) {
			Scenes.HomeDay1 ();
		} else {
			Scenes.Home (day);
			new GameObject ("MessageScripts").AddComponent<MessageScriptsHomeDay4> ().groceriesDone = Scenes.Talk (Scenes.Say ("You", "The groceries are put away."));
		}
		Scenes.Play (10);
		return log;
	}

	/// <summary>
	/// Asserting the calendar root here makes a test fail at this point, rather than somewhere
	/// inside CalendarDisplay, if the calendar never opened.
	/// </summary>
	static void OpenCalendar () {
		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (30, 2);
		Assert.True (Scenes.calendar.calendarRoot.activeSelf);
	}

	[Fact]
	public void MailBringsTodaysBillsThenNoMoreMailThenNoneAndOptionTwoOpensTheCalendar () {
		StringWriter log = Home (13);
		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (60, 0);
		string seen = log.ToString ();
		// IndexOf fixes the order: the phone bill first, then the mortgage, then the closing line.
		// Bill 3 must stay undiscovered after this first evening's mail.
		Assert.True (seen.IndexOf ("A bill from EconoPhone.") < seen.IndexOf ("A bill from Mortgage_1."));
		Assert.True (seen.IndexOf ("A bill from Mortgage_1.") < seen.IndexOf ("You: That is all the mail."));
		Assert.True (GlobalState.bills [0].discovered && GlobalState.bills [1].discovered);
		Assert.False (GlobalState.bills [3].discovered);
		Assert.DoesNotContain ("No mail today.", seen);

		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (30, 0);
		Assert.Contains ("You: No mail today.", log.ToString ());
		Assert.True (GlobalState.canAct);

		OpenCalendar ();
		Assert.True (GlobalState.isInMenu);
		// canAct is checked only after two frames have followed Hide.
		Scenes.calendar.Hide ();
		Scenes.Play (2);
		Assert.True (GlobalState.canAct);
	}

	[Fact]
	public void CalendarShowsDiscoveredBillsByDayAndPaysPhoneAndMortgageOnDayOne () {
		StringWriter log = Home (13);
		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (60, 0);
		OpenCalendar ();
		CalendarDisplay calendar = Scenes.calendar;
		// The calendar opens on day 13 with no way back, so ReduceDay leaves it at 13. Day 14
		// shows no bill, and day 15 shows the phone bill of 120.
		Assert.Equal (13, calendar.currentDay);
		Assert.False (calendar.BackwardButton.activeSelf);
		calendar.ReduceDay ();
		Assert.Equal (13, calendar.currentDay);
		calendar.AdvanceDay ();
		Assert.Equal (string.Empty, calendar.titleText.text);
		calendar.AdvanceDay ();
		Assert.Equal ("EconoPhone", calendar.titleText.text);
		Assert.Equal (120f.ToString ("C"), calendar.amountText.text);

		// 300 - 120 leaves 180. A second PayBill on a paid bill only says so and takes nothing.
		calendar.PayBill ();
		Scenes.Play (20);
		Assert.Equal (180f, GlobalState.currentFunds);
		Assert.Equal ("EconoPhone\nPAID", calendar.titleText.text);
		calendar.PayBill ();
		Scenes.Play (20);
		Assert.Contains ("You: That bill is paid already.", log.ToString ());
		Assert.Equal (180f, GlobalState.currentFunds);

		// Day 16 holds the mortgage: 180 - 150 leaves 30. Five of the six advances reach day 21,
		// and the sixth leaves it there with the forward button hidden.
		calendar.AdvanceDay ();
		calendar.PayBill ();
		Scenes.Play (20);
		Assert.True (GlobalState.bills [1].paid);
		Assert.Equal (30f, GlobalState.currentFunds);
		for (int i = 0; i < 6; i++) {
			calendar.AdvanceDay ();
		}
		Assert.Equal (21, calendar.currentDay);
		Assert.False (calendar.ForwardButton.activeSelf);
	}

	[Fact]
	public void PhoneBillThatCannotBePaidEndsInEndingCannotPay () {
		StringWriter log = Home (13);
		// With 100 against the phone bill of 120, the payment fails, funds stay at 100 and the
		// game loads EndingCannotPay.
		GlobalState.currentFunds = 100f;
		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (60, 0);
		OpenCalendar ();
		Scenes.calendar.AdvanceDay ();
		Scenes.calendar.AdvanceDay ();
		Scenes.calendar.PayBill ();
		Scenes.Play (30);
		Assert.Contains ("You: You cannot pay the EconoPhone bill.", log.ToString ());
		Assert.Equal ("EndingCannotPay", Host.loadedScene);
		Assert.Equal (100f, GlobalState.currentFunds);
	}

	[Fact]
	public void DayFourPaysTheMortgageGroceriesAndLateFees () {
		StringWriter log = Home (16);
		GlobalState.bills [0].discovered = GlobalState.bills [0].paid = true;
		GlobalState.bills [1].discovered = true;
		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (80, 0);
		OpenCalendar ();
		CalendarDisplay calendar = Scenes.calendar;

		// The calendar opens on the mortgage here: 300 - 150 leaves 150.
		calendar.PayBill ();
		Scenes.Play (20);
		Assert.Equal ("Mortgage_1\nPAID", calendar.titleText.text);
		Assert.Equal (150f, GlobalState.currentFunds);

		calendar.AdvanceDay ();
		// The groceries are paid through an action. One frame in, no box is shown. The loop then
		// plays up to twenty 0.1 s frames until funds change, and expects a full fade and 150 - 80
		// = 70 left.
		calendar.PayBill ();
		Host.Frame (0.1f);
		Assert.False (Scenes.textBox.boxRoot.activeSelf);
		for (int i = 0; i < 20 && GlobalState.currentFunds == 150f; i++) {
			Host.Frame (0.1f);
		}
		Assert.True (GlobalState.isInAction);
		Assert.Equal (1f, Scenes.fade._img.color.a);
		Assert.Equal (70f, GlobalState.currentFunds);
		Scenes.Play (30);
		Assert.Contains ("You: The groceries are put away.", log.ToString ());
		Assert.Equal ("Groceries\nPAID", calendar.titleText.text);
		Assert.False (GlobalState.isInAction);

		// bills[4] costs 30, so 70 - 30 leaves 40.
		calendar.AdvanceDay ();
		calendar.PayBill ();
		Scenes.Play (20);
		Assert.True (GlobalState.bills [4].paid);
		Assert.Equal (40f, GlobalState.currentFunds);
	}

	[Fact]
	public void BedroomDoorRemindsOfTheMailWhileThePhoneIsUnpaidThenGoesToBed () {
		StringWriter log = Home (13);
		// While bill 0 is unpaid, the door only reminds and the scene stays HomeDay1. Once bill 0
		// is paid, the door leads to SupervisorMorningDay2.
		Scenes.Use (Scenes.bedroomDoor);
		Scenes.Play (40);
		Assert.Contains ("You: I should check the mail first.", log.ToString ());
		Assert.Equal ("HomeDay1", Host.loadedScene);
		Assert.True (GlobalState.canAct);

		GlobalState.bills [0].paid = true;
		Scenes.Use (Scenes.bedroomDoor);
		Scenes.Play (40, 0);
		Assert.Equal ("SupervisorMorningDay2", Host.loadedScene);
	}

	[Fact]
	public void DateAndMoneyShowTheSceneDayAndFundsRedrawOnChangeAndFadeNearThePointer () {
		Home (13);
		Assert.Equal (GlobalState.currentDate.ToShortTimeString (), Scenes.date.displayText.text);
		Assert.Equal ("Monday June 13", Scenes.date.labelText.text);
		Assert.Equal (19, GlobalState.timeOfDay);
		Assert.Equal (300f.ToString ("C"), Scenes.money.displayText.text);

		// One frame after these direct changes, both displays show the new values. The date
		// display sits under the pointer and fades to alpha 0, while the money display keeps some
		// alpha.
		GlobalState.currentDate = GlobalState.currentDate.AddHours (2);
		GlobalState.timeOfDay = 21;
		GlobalState.currentFunds = 50f;
		Host.MoveMouse (Scenes.date.transform.position);
		Scenes.Play (1);
		Assert.Equal (GlobalState.currentDate.ToShortTimeString (), Scenes.date.displayText.text);
		Assert.Equal (50f.ToString ("C"), Scenes.money.displayText.text);
		Assert.Equal (0f, Scenes.date.cGroup.alpha);
		Assert.True (Scenes.money.cGroup.alpha > 0f);
	}
}
