/*
 * Dialogue: the text box pages, types, waits, offers options, follows one, runs its script and
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives one dialogue through the text box on the test host's clock, where each Host.Frame call is
/// 0.1 seconds. A long first line is split into pages. A question is typed one letter per frame and
/// offers two options, which are built as children of the option container. Picking an option runs
/// that option's message script. The order of release clicks and frames decides which text is
/// showing, so steps must not be moved.
/// </summary>
public class TextBoxTests {

	[Fact]
	public void BoxPagesTypesTheLastWordOffersOptionsRunsTheScriptAndCloses () {
		Fresh.Scene ("SupervisorMorningDay2");
		Scenes.Common (14, 8);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsMorningDay2> ();
		Scenes.Play (10);
		string words = "Every room in the house must be spotless before the client comes home this evening so start with the kitchen";
		Message wage = Scenes.Runs ("Supervisor_Day2_Intro_005", Scenes.Say ("Boss", "Your wage."));
		wage.optionText = "Take it";
		Message none = Scenes.Say ("Boss", "Suit yourself.");
		none.optionText = "Leave it";
		Conversation conv = Scenes.Talk (Scenes.Say ("Boss", words, Scenes.Say ("Boss", "Wage?", wage, none)));
		TextBox box = Scenes.textBox;
		Text text = box.messageText;

		box.DisplayConversation (conv);
		Assert.True (GlobalState.isInConversation);
		Host.Frame (0.1f);
		string page = text.text;
		Assert.True (box.boxRoot.activeSelf);
		Assert.StartsWith (page.Trim (), words);
		// Each page must fit within 60 units of text height, so this long line cannot show on one
		// page.
		Assert.True (text.preferredHeight <= 60f);
		Assert.True (page.Length < words.Length);
		Host.Frame (0.1f);
		// With no click the box keeps the same page rather than moving on by itself.
		Assert.Equal (page, text.text);

		Host.ReleaseClick ();
		Host.Frame (0.1f);
		Host.Frame (0.1f);
		// One click shows the rest of the line, and the trimmed first page joined to it with a
		// space gives back the whole sentence.
		Assert.Equal (words, page.Trim () + " " + text.text);

		Host.Frame (0.1f);
		Host.ReleaseClick ();
		Host.Frame (0.1f);
		// The next message starts empty and gains one letter each frame.
		Assert.Equal (string.Empty, text.text);
		Host.Frame (0.1f);
		Assert.Equal ("W", text.text);
		Host.Frame (0.1f);
		Assert.Equal ("Wa", text.text);
		Scenes.Play (10);
		Transform options = box.optionContainer.transform;
		Assert.True (box.optionRoot.activeSelf);
		Assert.Equal (2, options.childCount);
		Assert.Equal ("Leave it", options.GetChild (1).GetComponentInChildren<Text> (true).text);

		options.GetChild (0).GetComponent<OptionSelectOnClick> ().Select ();
		Host.Frame (0.1f);
		Host.Frame (0.1f);
		Host.Frame (0.1f);
		Assert.Equal ("Your wage.", text.text);
		// Choosing option 0 runs its script, and the test checks that script through the funds.
		Assert.Equal (400f, GlobalState.currentFunds);
		Assert.Equal (0, box.lastOption);
		Assert.True (GlobalState.isInConversation);
		Host.ReleaseClick ();
		Host.Frame (0.1f);
		Assert.False (GlobalState.isInConversation);
		Assert.False (box.boxRoot.activeSelf);
		Assert.True (conv.hasRead);
	}
}
