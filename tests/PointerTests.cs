/*
 * Pointing and choosing, through the icon and every interaction's pointer handlers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Puts each of the ten interaction kinds on a thing and hovers over it and clicks it under both
/// mouse layouts. The test checks the shared InteractIcon and the player's walk. Hold states are
/// checked last.
/// </summary>
public class PointerTests {

	/// <summary>
	/// Each delegate adds one interaction kind, so one loop can give every kind the same two
	/// interactions.
	/// </summary>
	static readonly Func<GameObject, MonoBehaviour>[] kinds = {
		go => go.AddComponent<ClientFireplaceInteraction> (),
		go => go.AddComponent<ClientFrontDoorInteraction> (),
		go => go.AddComponent<DemoDoorInteraction> (),
		go => go.AddComponent<DemoHomeBedroomDoorInteraction> (),
		go => go.AddComponent<DoorInteraction> (),
		go => go.AddComponent<FurnitureInteraction> (),
		go => go.AddComponent<MailInteraction> (),
		go => go.AddComponent<PersonInteraction> (),
		go => go.AddComponent<SupervisorChairInteraction> (),
		go => go.AddComponent<SupervisorDoorInteraction> ()
	};

	[Fact]
	public void IconShowsOverEachThingCyclesOnSecondaryHidesOnPrimaryAndShowsAgain () {
		Fresh.Scene ("ClientDay1");
		Scenes.Common (13, 10);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsClientDay1> ();
		// Fresh.Scene leaves bills null, so they are filled here before the mail and bedroom-door
		// kinds are added.
		GlobalState.bills = Scenes.Bills ();
		GameObject group = Scenes.Child ("Furniture", new GameObject ("Room"));
		Sprite look = new Sprite ();
		Sprite use = new Sprite ();
		GameObject[] things = new GameObject[kinds.Length];
		for (int i = 0; i < kinds.Length; i++) {
			things [i] = Scenes.Thing ("Thing" + i, new Vector3 (3f + i, 0f, 5f));
			things [i].transform.SetParent (group.transform);
			// dynamic lets one loop set the interactions field on each of the ten kinds. The two
			// sprites differ, so a change of icon image shows that the action cycled.
			dynamic c = kinds [i] (things [i]);
			c.interactions = new Interaction[] { Scenes.Act ("Look", Scenes.Talk (Scenes.Say ("You", "A thing."))), Scenes.Act ("Use", null) };
			c.interactions [0].icon = look;
			c.interactions [1].icon = use;
		}
		Scenes.Play (10);
		InteractIcon icon = Scenes.icon;
		Animator anim = Scenes.player.GetComponent<Animator> ();

		foreach (GameObject thing in things) {
			foreach (bool reverse in new bool[] { false, true }) {
				GlobalState.reverseMouse = reverse;
				// With reverseMouse set, the buttons swap: right becomes primary and left becomes
				// secondary.
				PointerEventData.InputButton primary = reverse ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;
				PointerEventData.InputButton secondary = reverse ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right;

				Host.PointerEnter (thing);
				Scenes.Play (1);
				Assert.True (icon.gameObject.activeSelf, thing.name);
				Assert.Same (thing, icon.AttachedTo);
				Assert.True (icon.actionTextLabel.gameObject.activeSelf);
				// The icon sits at the thing's screen position, as projected by Camera.main.
				Assert.Equal (Camera.main.WorldToScreenPoint (thing.transform.position).x, icon.transform.position.x);
				Sprite before = icon.CurrentImage;
				Host.Click (thing, secondary, thing.transform.position);
				Assert.NotSame (before, icon.CurrentImage);

				// The player is reset to the origin, so the thing at x 3 + i and z 5 is always
				// some way off. The walk then shows in isWalking two frames later.
				Scenes.player.transform.position = Vector3.zero;
				Host.Click (thing, primary, thing.transform.position);
				Assert.False (icon.gameObject.activeSelf);
				Assert.Null (icon.AttachedTo);
				Scenes.Play (2);
				Assert.True (anim.GetBool ("isWalking"), thing.name);
				// Stop returns true only because the click started an interaction. This also
				// clears it before the next thing is tested.
				Assert.True (InteractionManager.Stop ());
			}
			// Leaving a thing hides the icon again.
			Host.PointerEnter (thing);
			Host.PointerExit (thing);
			Assert.False (icon.gameObject.activeSelf);
		}

		GlobalState.reverseMouse = false;
		Host.PointerEnter (things [0]);
		// While a menu is open, hovering shows no icon, and a primary click starts no walk.
		GlobalState.isInMenu = true;
		Scenes.Play (1);
		Assert.False (icon.gameObject.activeSelf);
		Host.PointerEnter (things [1]);
		Host.Click (things [1], PointerEventData.InputButton.Left, Vector3.zero);
		Scenes.Play (2);
		Assert.False (icon.gameObject.activeSelf);
		Assert.False (anim.GetBool ("isWalking"));
	}
}
