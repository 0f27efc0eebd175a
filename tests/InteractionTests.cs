/*
 * The things in a room that the player walks to and uses.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Builds small rooms on a fresh ClientDay1 scene, each thing placed along the x axis at 4 or -4,
/// and uses them through Scenes.Use and Scenes.Play. Outcomes are read from the player's x
/// position, the console log, room activity, the fade image and GlobalState counters. ClientHouse
/// fixes minimumFurniture at 5, and the fireplace and front-door tests set cleanedFurniture on
/// either side of that to choose which branch runs. The last test sets up its own supervisor
/// morning instead.
/// </summary>
public class InteractionTests {

	/// <summary>
	/// The five here is the threshold the fireplace and front door are tested against: 4 is below
	/// it and 5 meets it.
	/// </summary>
	static StringWriter ClientHouse () {
		StringWriter log = Fresh.Scene ("ClientDay1");
		Scenes.Common (13, 10);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsClientDay1> ();
		GlobalState.minimumFurniture = 5;
		return log;
	}

	/// <summary>
	/// Each piece is parented under a group and starts dirty. Its cleanConv names the piece, so the
	/// log shows which one was cleaned.
	/// </summary>
	static GameObject Piece (string name, Vector3 position, GameObject group) {
		GameObject go = Scenes.Thing (name, position);
		go.transform.SetParent (group.transform);
		DirtyFurniture dirty = go.AddComponent<DirtyFurniture> ();
		dirty.isDirty = true;
		dirty.cleanConv = Scenes.Talk (Scenes.Say ("You", "The " + name + " is clean."));
		return go;
	}

	[Fact]
	public void DoorWalksThereFadesOutMovesToTheOtherRoomAndFadesIn () {
		ClientHouse ();
		GameObject hall = new GameObject ("Hall");
		GameObject kitchen = new GameObject ("Kitchen");
		GameObject arrival = Scenes.Child ("Arrival", kitchen);
		arrival.transform.position = new Vector3 (20f, 0f, 0f);
		kitchen.SetActive (false);
		GameObject doorObject = Scenes.Thing ("Door", new Vector3 (4f, 0f, 0f));
		doorObject.transform.SetParent (hall.transform);
		DoorInteraction door = doorObject.AddComponent<DoorInteraction> ();
		door.interactions = new Interaction[] { Scenes.Act ("Go through", null) };
		door.destination = arrival.transform;
		door.this_room = hall;
		door.target_room = kitchen;
		Scenes.Play (10);

		Scenes.Use (doorObject);
		// After 14 frames the player stands at the door, x 4, and is still in the hall, in the
		// middle of an action. The room switch has not happened yet.
		Scenes.Play (14);
		Assert.Equal (4f, Scenes.player.transform.position.x);
		Assert.True (hall.activeSelf);
		Assert.True (GlobalState.isInAction);
		// Twenty frames later the player is at Arrival, the rooms have swapped, the fade is back
		// to alpha 0 and control has returned.
		Scenes.Play (20);
		Assert.Equal (20f, Scenes.player.transform.position.x);
		Assert.True (kitchen.activeSelf);
		Assert.False (hall.activeSelf);
		Assert.Equal (0f, Scenes.fade._img.color.a);
		Assert.True (GlobalState.canAct);
	}

	[Fact]
	public void FurnitureIsExaminedAndCleanedAndTheRoomsLastPieceSaysTheRoomIsClean () {
		StringWriter log = ClientHouse ();
		RoomCheck room = new GameObject ("Kitchen").AddComponent<RoomCheck> ();
		room.roomClean = Scenes.Talk (Scenes.Say ("You", "The kitchen is clean."));
		GameObject group = Scenes.Child ("Furniture", room.gameObject);
		GameObject table = Piece ("Table", new Vector3 (4f, 0f, 0f), group);
		GameObject chair = Piece ("Chair", new Vector3 (-4f, 0f, 0f), group);
		foreach (GameObject piece in new GameObject[] { table, chair }) {
			piece.AddComponent<FurnitureInteraction> ().interactions = new Interaction[] { Scenes.Act ("Examine", Scenes.Talk (Scenes.Say ("You", "A " + piece.name + "."))) };
		}
		Scenes.Play (10);

		// The table is examined and then cleaned, but the chair is still dirty, so the kitchen's
		// roomClean talk must not appear yet.
		Scenes.Use (table);
		Scenes.Play (80);
		Assert.Contains ("You: A Table.", log.ToString ());
		Assert.Contains ("You: The Table is clean.", log.ToString ());
		Assert.DoesNotContain ("kitchen", log.ToString ());
		Assert.Equal (1, GlobalState.cleanedFurniture);
		// The player stops at x 3.5, half a unit short of the table at 4.
		Assert.Equal (3.5f, Scenes.player.transform.position.x);
		Assert.True (GlobalState.canAct);

		// Cleaning the chair, the room's last dirty piece, brings the kitchen's talk and a count
		// of 2. CleanCheck then returns false.
		Scenes.Use (chair);
		Scenes.Play (120);
		Assert.Contains ("You: The kitchen is clean.", log.ToString ());
		Assert.Equal (2, GlobalState.cleanedFurniture);
		Assert.True (GlobalState.canAct);
		Assert.False (room.CleanCheck ());

		// Using the cleaned table again leaves the count at 2 and still returns control.
		Scenes.Use (table);
		Scenes.Play (120);
		Assert.Equal (2, GlobalState.cleanedFurniture);
		Assert.True (GlobalState.canAct);
	}

	[Fact]
	public void FireplaceIsClosedUntilEnoughIsCleanedThenGivesItsDirtAndClue () {
		StringWriter log = ClientHouse ();
		// The fireplace is given dirt and a clue, and each of their talks offers two picks.
		GameObject fireplace = Piece ("Fireplace", new Vector3 (4f, 0f, 0f), Scenes.Child ("Furniture", new GameObject ("Lounge")));
		ClientFireplaceInteraction f = fireplace.AddComponent<ClientFireplaceInteraction> ();
		f.interactions = new Interaction[] { Scenes.Act ("Examine", Scenes.Talk (Scenes.Say ("You", "An old fireplace."))) };
		f.fireplaceWait = Scenes.Talk (Scenes.Say ("You", "I should clean the rest first."));
		DirtyFurniture dirty = fireplace.GetComponent<DirtyFurniture> ();
		dirty.hasDirt = true;
		dirty.dirtConv = Scenes.Talk (Scenes.Say ("You", "Odd dirt.", Scenes.Pick ("Take it"), Scenes.Pick ("Leave it")));
		dirty.hasClue = true;
		dirty.clueConv = Scenes.Talk (Scenes.Say ("You", "A note.", Scenes.Pick ("Take it"), Scenes.Pick ("Leave it")));
		GlobalState.cleanedFurniture = 4;
		Scenes.Play (10);

		// With 4 cleaned against a minimum of 5, the fireplace only gives its wait line and stays
		// dirty.
		Scenes.Use (fireplace);
		Scenes.Play (40);
		Assert.Contains ("You: I should clean the rest first.", log.ToString ());
		Assert.True (dirty.isDirty);
		Assert.True (GlobalState.canAct);

		// At 5 it is cleaned, which raises the count to 6. foundDirt is set, and both hasDirt and
		// hasClue are cleared.
		GlobalState.cleanedFurniture = 5;
		Scenes.Use (fireplace);
		Scenes.Play (150, 0, 0);
		Assert.Contains ("You: The Fireplace is clean.", log.ToString ());
		Assert.Equal (6, GlobalState.cleanedFurniture);
		Assert.True (GlobalState.foundDirt);
		Assert.False (dirty.hasDirt);
		Assert.False (dirty.hasClue);
		Assert.True (GlobalState.canAct);
	}

	[Fact]
	public void FrontDoorSaysGoOnCleaningUntilEnoughIsCleanedThenLeaves () {
		StringWriter log = ClientHouse ();
		GameObject doorObject = Scenes.Thing ("FrontDoor", new Vector3 (4f, 0f, 0f));
		ClientFrontDoorInteraction door = doorObject.AddComponent<ClientFrontDoorInteraction> ();
		door.interactions = new Interaction[] { Scenes.Act ("Leave", Scenes.Talk (Scenes.Say ("You", "Leave for the day?", Scenes.Pick ("Leave"), Scenes.Pick ("Stay")))) };
		door.notEnoughFurniture = Scenes.Talk (Scenes.Say ("You", "I should go on cleaning."));
		door.nextScene = "SupervisorEveningDay1";
		GlobalState.cleanedFurniture = 4;
		Scenes.Play (10);

		// Four cleaned pieces are one short of 5, so the door gives notEnoughFurniture instead of
		// its leave talk.
		Scenes.Use (doorObject);
		Scenes.Play (40);
		Assert.Contains ("You: I should go on cleaning.", log.ToString ());
		Assert.True (GlobalState.canAct);

		// At 5 the door's talk runs and the scene moves to nextScene.
		GlobalState.cleanedFurniture = 5;
		Scenes.Use (doorObject);
		Scenes.Play (40, 0);
		Assert.Equal ("SupervisorEveningDay1", Host.loadedScene);
	}

	[Fact]
	public void SecondTalkWithAPersonGetsTheAlreadyTalkedReply () {
		StringWriter log = ClientHouse ();
		GameObject kim = Scenes.Thing ("Kim", new Vector3 (4f, 0f, 0f));
		PersonInteraction person = kim.AddComponent<PersonInteraction> ();
		person.pName = "Kim";
		person.interactions = new Interaction[] { Scenes.Act ("Talk", Scenes.Talk (Scenes.Say ("Kim", "Hello there."))) };
		person.alreadyTalked = Scenes.Talk (Scenes.Say ("Kim", "We talked already."));
		Scenes.Play (10);

		// The first talk plays the interaction's own line. Every later talk with the same person
		// gets alreadyTalked.
		Scenes.Use (kim);
		Scenes.Play (40);
		Assert.Contains ("Kim: Hello there.", log.ToString ());
		Assert.DoesNotContain ("We talked already.", log.ToString ());
		Scenes.Use (kim);
		Scenes.Play (40);
		Assert.Contains ("Kim: We talked already.", log.ToString ());
	}

	[Fact]
	public void SupervisorAndDemoDoorsWalkThereAndTalk () {
		StringWriter log = ClientHouse ();
		GameObject office = Scenes.Thing ("Office", new Vector3 (4f, 0f, 0f));
		office.AddComponent<SupervisorDoorInteraction> ().interactions = new Interaction[] { Scenes.Act ("Knock", Scenes.Talk (Scenes.Say ("Boss", "Come back later."))) };
		GameObject demo = Scenes.Thing ("Demo", new Vector3 (-4f, 0f, 0f));
		demo.AddComponent<DemoDoorInteraction> ().interactions = new Interaction[] { Scenes.Act ("Open", Scenes.Talk (Scenes.Say ("You", "The demo ends here."))) };
		Scenes.Play (10);

		// The player walks to each door before its talk shows, first to x 4 and then back to x -4.
		Scenes.Use (office);
		Scenes.Play (40);
		Assert.Equal (4f, Scenes.player.transform.position.x);
		Assert.Contains ("Boss: Come back later.", log.ToString ());
		Scenes.Use (demo);
		Scenes.Play (60);
		Assert.Equal (-4f, Scenes.player.transform.position.x);
		Assert.Contains ("You: The demo ends here.", log.ToString ());
		Assert.True (GlobalState.canAct);
	}

	[Fact]
	public void ChairIsExaminedThenSatOnTurnedToTheDeskTalkedAtAndLeftForClientDay1 () {
		StringWriter log = Fresh.Scene ("SupervisorMorningDay1");
		Scenes.Common (13, 8);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsEveningDay1> ();
		GameObject chairObject = Scenes.Thing ("Chair", new Vector3 (4f, 0f, 0f));
		SupervisorChairInteraction chair = chairObject.AddComponent<SupervisorChairInteraction> ();
		Interaction sit = Scenes.Act ("Sit on", Scenes.Talk (Scenes.Say ("Boss", "Today you clean for a client.")));
		sit.type = InteractType.Search;
		// The chair has two interactions: "Look at", and "Sit on" with type Search. Use performs
		// the first.
		chair.interactions = new Interaction[] { Scenes.Act ("Look at", Scenes.Talk (Scenes.Say ("You", "A worn chair."))), sit };
		chair.walkTarget = Scenes.Child ("Desk", chairObject).transform;
		// This quaternion is a 90 degree turn about the y axis. The test checks that the seated
		// player ends up facing the same way as the desk.
		chair.walkTarget.rotation = new Quaternion (0f, 0.7071068f, 0f, 0.7071068f);
		chair.sitPosition = Scenes.Child ("Seat", chairObject).transform;
		chair.sitPosition.position = new Vector3 (4f, 0.5f, 0f);
		chair.rotateSpeed = 90f;
		GameObject[] cameras = { new GameObject ("Camera0"), new GameObject ("Camera1") };
		cameras [1].SetActive (false);
		chair.trigger = new GameObject ("Trigger");
		// The trigger's CameraSwitch holds the two cameras, with only Camera0 active at the start.
		// Sitting is expected to swap them.
		chair.trigger.AddComponent<CameraSwitch> ().cameras = cameras;
		Scenes.Play (10);

		Scenes.Use (chairObject);
		Scenes.Play (40);
		Assert.Contains ("You: A worn chair.", log.ToString ());
		// A right click cycles the chair's icon to its second action, and the label reads "Sit on
		// Chair". The left click then performs it.
		Host.Click (chairObject, PointerEventData.InputButton.Right, chairObject.transform.position);
		Assert.Equal ("Sit on Chair", Scenes.icon.ActionText);
		Host.Click (chairObject, PointerEventData.InputButton.Left, chairObject.transform.position);
		Scenes.Play (40);
		Transform player = Scenes.player.transform;
		// A dot product above 0.99 means the player's forward is within a few degrees of the
		// desk's. The y of 0.5 comes from sitPosition.
		Assert.True (Vector3.Dot (player.forward, chair.walkTarget.forward) > 0.99f);
		Assert.True (Scenes.player.GetComponent<Animator> ().GetBool ("isSitting"));
		Assert.Equal (0.5f, player.position.y);
		Assert.False (cameras [0].activeSelf);
		Assert.True (cameras [1].activeSelf);
		Assert.Contains ("Boss: Today you clean for a client.", log.ToString ());
		// The boss's talk ends with ClientDay1 loaded 20 frames later.
		Scenes.Play (20);
		Assert.Equal ("ClientDay1", Host.loadedScene);
	}
}
