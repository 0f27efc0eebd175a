/*
 * Holds the state that every scene shares, as static members. A GlobalState object in a scene
 * carries the game's bills and their conversations, as set in the inspector, and hands them on to
 * the static bills when none are set yet.
 */
using System;
using UnityEngine;

public class GlobalState : MonoBehaviour {

	public static bool isPaused;
	public static bool isInAction;
	public static bool isInConversation;
	public static bool isInMenu;
	public static bool reverseMouse;
	public static bool foundDirt;

	public static DateTime currentDate = new DateTime (2016, 6, 13, 8, 0, 0);
	public static int timeOfDay = 8;

	public static float currentFunds = 300f;
	public static float salaryDaily = 100f;
	public static int cleanedFurniture = 0;
	public static int minimumFurniture = 5;

	// 0 the phone, 1 the first mortgage payment, 3 groceries, 4 late fees
	public static Bill[] bills;

	public Bill[] billList;

	/// <summary>
	/// The player may start something new only when nothing else holds the game.
	/// </summary>
	public static bool canAct {
		get {
			return !isPaused && !isInAction && !isInConversation && !isInMenu;
		}
	}

	/// <summary>
	/// The text box takes clicks while the game is not paused.
	/// </summary>
	public static bool canConverse {
		get {
			return !isPaused;
		}
	}

	void Awake () {
		if (bills == null) {
			bills = billList;
		}
	}
}
