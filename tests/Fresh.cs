/*
 * What the tests share: the game's state is static, so tests run one at a time, and each starts
 * from a fresh state and an empty scene. The returned writer records what the box showed.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class Fresh {

	public static StringWriter Scene (string name) {
		Host.Reset (name);
		GlobalState.isPaused = false;
		GlobalState.isInAction = false;
		GlobalState.isInConversation = false;
		GlobalState.isInMenu = false;
		GlobalState.reverseMouse = false;
		GlobalState.foundDirt = false;
		GlobalState.bills = null;
		GlobalState.currentFunds = 300f;
		GlobalState.cleanedFurniture = 0;
		MessageFunctions.textBox = null;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		return log;
	}
}
