/*
 * A conversation is a tree of messages that TextBox shows. A message holds the message-script
 * method it runs (id), who speaks, its words (empty for a script-only message), the words on the
 * option button that leads to it, and the messages that may follow it.
 */
[System.Serializable]
public class Message {
	public string id = string.Empty;
	public string label;
	public string text = string.Empty;
	public string optionText;
	public Message[] optionList = new Message[0];
}

[System.Serializable]
public class Conversation {
	public Message startMessage;
	public Message CurrentMessage;
	public bool finished;
	public bool hasRead;
}
