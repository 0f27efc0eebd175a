/*
 * Plays Unity's part: builds scenes in code as their scene files would hold them (the parts every
 * scene shares, and the home evening of day one with its bills), and plays as a player would.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes {

	public static GameObject player;
	public static InteractIcon icon;
	public static TextBox textBox;
	public static FadeInOut fade;
	public static SceneLoadManager sceneLoad;

	public static MailInteraction mailbox;
	public static CalendarDisplay calendar;
	public static GameObject bedroomDoor;
	public static DateDisplay date;
	public static MoneyDisplay money;

	/// <summary>
	/// The parts every scene holds: the camera, the player, the icon, the text box with its option
	/// prefab, the fade image, the interaction manager and the scene load manager.
	/// </summary>
	public static void Common (int day, int hour) {
		GameObject camera = new GameObject ("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3 (0f, 10f, 0f);
		camera.AddComponent<Camera> ();

		player = new GameObject ("Player");
		player.tag = "Player";
		player.AddComponent<NavMeshAgent> ();
		player.AddComponent<Animator> ();

		GameObject iconRoot = new GameObject ("IconRoot");
		iconRoot.tag = "IconRoot";
		GameObject iconObject = Child ("Icon", iconRoot);
		iconObject.AddComponent<Image> ();
		icon = iconObject.AddComponent<InteractIcon> ();
		icon.actionTextLabel = Label ("ActionText", iconRoot);
		iconObject.SetActive (false);

		GameObject box = new GameObject ("TextBox");
		textBox = box.AddComponent<TextBox> ();
		textBox.textSpeed = 0.05f;
		textBox.boxRoot = Child ("Box", box);
		textBox.messageText = Label ("Message", textBox.boxRoot);
		textBox.labelText = Label ("Label", textBox.boxRoot);
		textBox.optionRoot = Child ("Options", box);
		textBox.optionContainer = Child ("OptionContainer", textBox.optionRoot);
		textBox.optionPrefab = new GameObject ("Option");
		textBox.optionPrefab.AddComponent<OptionSelectOnClick> ();
		Label ("OptionText", textBox.optionPrefab);
		textBox.boxRoot.SetActive (false);
		textBox.optionRoot.SetActive (false);

		GameObject black = new GameObject ("Fade");
		black.AddComponent<Image> ();
		fade = black.AddComponent<FadeInOut> ();
		fade.fadeOutColor = new Color (0f, 0f, 0f, 1f);
		fade.fadeInColor = new Color (0f, 0f, 0f, 0f);
		fade.fadeSpeed = 2f;

		new GameObject ("InteractionManager").AddComponent<InteractionManager> ();
		sceneLoad = new GameObject ("SceneLoadManager").AddComponent<SceneLoadManager> ();
		sceneLoad.day = day;
		sceneLoad.hour = hour;
	}

	/// <summary>
	/// The home evening of day one.
	/// </summary>
	public static void HomeDay1 () {
		Home (13);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsHomeDay1> ().noGroceriesToday = Talk (Say ("You", "The shop is closed today."));
	}

	/// <summary>
	/// A home evening on the given day, but for its message scripts.
	/// </summary>
	public static void Home (int day) {
		Common (day, 19);
		new GameObject ("GlobalState").AddComponent<GlobalState> ().billList = Bills ();

		GameObject cal = new GameObject ("Calendar");
		calendar = cal.AddComponent<CalendarDisplay> ();
		calendar.calendarRoot = Child ("CalendarRoot", cal);
		calendar.dateText = Label ("Date", calendar.calendarRoot);
		calendar.dayText = Label ("Day", calendar.calendarRoot);
		calendar.titleText = Label ("Title", calendar.calendarRoot);
		calendar.amountText = Label ("Amount", calendar.calendarRoot);
		calendar.ForwardButton = Child ("Forward", calendar.calendarRoot);
		calendar.BackwardButton = Child ("Backward", calendar.calendarRoot);
		calendar.paidAlready = Talk (Say ("You", "That bill is paid already."));
		calendar.calendarRoot.SetActive (false);

		mailbox = Thing ("Mailbox", new Vector3 (6f, 0f, 0f)).AddComponent<MailInteraction> ();
		mailbox.interactions = new Interaction[] { Act ("Mailbox", Talk (Say ("You", "The mailbox.", Pick ("Check the mail"), Pick ("Leave"), Pick ("Open the calendar")))) };
		mailbox.calendar = calendar;
		mailbox.noMail = Talk (Say ("You", "No mail today."));
		mailbox.noMoreMail = Talk (Say ("You", "That is all the mail."));

		bedroomDoor = Thing ("BedroomDoor", new Vector3 (-6f, 0f, 0f));
		DemoHomeBedroomDoorInteraction door = bedroomDoor.AddComponent<DemoHomeBedroomDoorInteraction> ();
		door.interactions = new Interaction[] { Act ("Bedroom door", Talk (Say ("You", "Go to bed?", Pick ("Go to bed"), Pick ("Stay up")))) };
		door.nextScene = "SupervisorMorningDay2";
		door.checkMail = Talk (Say ("You", "I should check the mail first."));

		date = Display ("DateDisplay", new Vector3 (700f, 580f, 0f)).AddComponent<DateDisplay> ();
		date.displayText = Label ("Time", date.gameObject);
		date.labelText = Label ("Day", date.gameObject);
		money = Display ("MoneyDisplay", new Vector3 (100f, 580f, 0f)).AddComponent<MoneyDisplay> ();
		money.displayText = Label ("Funds", money.gameObject);
	}

	/// <summary>
	/// The game's bills, in the order the message scripts index them.
	/// </summary>
	public static Bill[] Bills () {
		return new Bill[] {
			NewBill ("EconoPhone", 120f, 13, 15, "Bill_EconoPhone_Pay_001a", "Bill_EconoPhone_CannotPay"),
			NewBill ("Mortgage_1", 150f, 13, 16, "Bill_Mortgage_1_Pay_001a", string.Empty),
			NewBill ("Mortgage_2", 150f, 16, 20, string.Empty, string.Empty),
			NewBill ("Groceries", 80f, 16, 17, "Bill_Groceries_Pay_001a2", "Bill_Groceries_CannotPay"),
			NewBill ("LateFees", 30f, 16, 18, "Bill_LateFees_Pay_001a", string.Empty)
		};
	}

	static Bill NewBill (string name, float amount, int discDay, int dueDay, string pay, string cannotPay) {
		DateTime d = GlobalState.currentDate;
		Bill bill = new Bill (name, amount, new DateTime (d.Year, d.Month, discDay), new DateTime (d.Year, d.Month, dueDay), false);
		bill.discConv = Talk (Say ("Mail", "A bill from " + name + "."));
		bill.payConv = Talk (Runs (pay, Say ("You", "You pay the " + name + " bill.")));
		bill.cannotPayConv = Talk (Runs (cannotPay, Say ("You", "You cannot pay the " + name + " bill.")));
		return bill;
	}

	public static Message Say (string label, string text, params Message[] next) {
		Message m = new Message ();
		m.label = label;
		m.text = text;
		m.optionList = next;
		return m;
	}

	/// <summary>
	/// An option with no words of its own: once picked the box closes, or runs its script.
	/// </summary>
	public static Message Pick (string optionText) {
		Message m = new Message ();
		m.optionText = optionText;
		return m;
	}

	public static Message Runs (string id, Message m) {
		m.id = id;
		return m;
	}

	public static Conversation Talk (Message start) {
		Conversation c = new Conversation ();
		c.startMessage = start;
		return c;
	}

	public static Interaction Act (string actionText, Conversation conv) {
		Interaction i = new Interaction ();
		i.actionText = actionText;
		i.type = InteractType.Examine;
		i.conv = conv;
		return i;
	}

	public static GameObject Child (string name, GameObject parent) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent.transform);
		return go;
	}

	/// <summary>
	/// A UI text, 300 by 60: thirty glyphs to a line and three lines.
	/// </summary>
	public static Text Label (string name, GameObject parent) {
		GameObject go = new GameObject (name);
		go.AddComponent<RectTransform> ().rect = new Rect { width = 300f, height = 60f };
		go.transform.SetParent (parent.transform);
		return go.AddComponent<Text> ();
	}

	/// <summary>
	/// A thing in the room, one unit across.
	/// </summary>
	public static GameObject Thing (string name, Vector3 position) {
		GameObject go = new GameObject (name);
		go.transform.position = position;
		go.AddComponent<MeshRenderer> ().bounds.extents = new Vector3 (0.5f, 0.5f, 0.5f);
		return go;
	}

	static GameObject Display (string name, Vector3 position) {
		GameObject go = new GameObject (name);
		go.AddComponent<RectTransform> ().rect = new Rect { width = 300f, height = 60f };
		go.transform.position = position;
		go.AddComponent<CanvasGroup> ();
		return go;
	}

	/// <summary>
	/// Points at a thing and clicks it with the primary button.
	/// </summary>
	public static void Use (GameObject thing) {
		Host.PointerEnter (thing);
		Console.WriteLine ("[" + icon.ActionText + "]");
		Host.Click (thing, GlobalState.reverseMouse ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left, thing.transform.position);
	}

	/// <summary>
	/// Runs frames a tenth of a second long, as a player would: each page of the box is printed
	/// once it is shown whole and then clicked on, and whenever the box offers options the next of
	/// the given picks is chosen.
	/// </summary>
	public static void Play (int frames, params int[] picks) {
		int next = 0;
		string last = string.Empty;
		string printed = string.Empty;
		for (int f = 0; f < frames; f++) {
			Host.Frame (0.1f);
			TextBox box = MessageFunctions.textBox;
			if (box == null) {
				continue;
			}
			string text = box.messageText.text;
			if (box.optionRoot.activeSelf && next < picks.Length) {
				Transform options = box.optionContainer.transform;
				for (int i = 0; i < options.childCount; i++) {
					Console.WriteLine ("  (" + i + ") " + options.GetChild (i).GetComponentInChildren<Text> (true).text);
				}
				Console.WriteLine ("  picked " + picks [next]);
				options.GetChild (picks [next++]).GetComponent<OptionSelectOnClick> ().Select ();
			} else if (box.boxRoot.activeSelf && text != string.Empty && text == last) {
				if (text != printed) {
					Console.WriteLine (box.labelText.text + ": " + text);
					printed = text;
				}
				Host.ReleaseClick ();
			}
			last = text;
		}
	}
}
