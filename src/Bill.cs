/*
 * One bill: its name and amount, the day of the month it arrives in the mail and the day it is
 * due, whether it has been found and paid, and the conversations that the mail and the calendar's
 * Pay show for it.
 */
using System;

[System.Serializable]
public class Bill {
	public string displayName;
	public float amount;
	public int discDay;
	public int dueDay;
	public bool paid;
	public bool discovered;
	public Conversation discConv;
	public Conversation payConv;
	public Conversation cannotPayConv;

	public Bill (string displayName, float amount, DateTime discDate, DateTime dueDate, bool paid) {
		this.displayName = displayName;
		this.amount = amount;
		discDay = discDate.Day;
		dueDay = dueDate.Day;
		this.paid = paid;
	}

	public Bill (Bill other) {
		displayName = other.displayName;
		amount = other.amount;
		discDay = other.discDay;
		dueDay = other.dueDay;
		paid = other.paid;
		discovered = other.discovered;
		discConv = other.discConv;
		payConv = other.payConv;
		cannotPayConv = other.cannotPayConv;
	}
}
