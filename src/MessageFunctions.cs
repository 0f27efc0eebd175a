using UnityEngine;

/// <summary>
/// Sends commands from the Conversation object to specific
/// scripts that handle various events.
/// </summary>
public static class MessageFunctions {

	public static TextBox textBox;
	public static GameObject MessageScriptReference;

	/// <summary>
	/// Sends a command to the current message script object.
	/// </summary>
	public static void MessageScript(string scriptName) {
		MessageScriptReference.SendMessage (scriptName, SendMessageOptions.DontRequireReceiver);
	}

}
