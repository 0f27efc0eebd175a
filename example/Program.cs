/*
 * The start: plays Unity's part for one scene, the home evening of day one. It builds the scene,
 * then clicks as a player would: checks the mail, opens the calendar, pays the phone bill and goes
 * to bed, printing what the box shows, the options, the date and the funds, and the scene loaded
 * at the end.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	public static void Main () {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo ("en-US");
		Host.Reset ("HomeDay1");
		Scenes.HomeDay1 ();
		Scenes.Play (20);
		Status ();

		Console.WriteLine ("-- Check the mail");
		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (100, 0);

		Console.WriteLine ("-- Open the calendar");
		Scenes.Use (Scenes.mailbox.gameObject);
		Scenes.Play (20, 2);
		Calendar ();
		Scenes.calendar.AdvanceDay ();
		Calendar ();
		Scenes.calendar.AdvanceDay ();
		Calendar ();

		Console.WriteLine ("-- Pay");
		Scenes.calendar.PayBill ();
		Scenes.Play (30);
		Calendar ();
		Status ();
		Scenes.calendar.Hide ();
		Scenes.Play (5);

		Console.WriteLine ("-- Go to bed");
		Scenes.Use (Scenes.bedroomDoor);
		Scenes.Play (80, 0);
		Console.WriteLine ("Scene loaded: " + Host.loadedScene);
	}

	static void Status () {
		Console.WriteLine ("{" + Scenes.date.labelText.text + ", " + Scenes.date.displayText.text + "; funds " + Scenes.money.displayText.text + "}");
	}

	static void Calendar () {
		CalendarDisplay c = Scenes.calendar;
		Console.WriteLine ("Calendar " + c.dateText.text + " (" + c.dayText.text + "): " + c.titleText.text.Replace ("\n", " ") + " " + c.amountText.text);
	}
}
