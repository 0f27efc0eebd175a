/*
 * Walking and the menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Checks two flows on the test host. In the first, a left click on a floor with MoveAgentToPoint
/// walks the player to the clicked point and clears isWalking on arrival. In the second, a right
/// click on the menu reverses the mouse, pauses, and loads the named scene, whose builder adds the
/// handed instructions before the fade clears.
/// </summary>
public class WalkAndMenuTests {

	[Fact]
	public void ClickOnTheFloorWalksThereAndStopsTheWalkOnArrival () {
		Fresh.Scene ("ClientDay1");
		Scenes.Common (13, 10);
		GameObject floor = new GameObject ("Floor");
		floor.AddComponent<MoveAgentToPoint> ();
		Scenes.Play (10);

		Host.Click (floor, PointerEventData.InputButton.Left, new Vector3 (3f, 0f, 4f));
		Scenes.Play (3);
		Animator anim = Scenes.player.GetComponent<Animator> ();
		Assert.True (anim.GetBool ("isWalking"));
		Scenes.Play (20);
		// The third argument is the decimal precision of the comparison.
		Assert.Equal (0f, Vector3.Distance (new Vector3 (3f, 0f, 4f), Scenes.player.transform.position), 3);
		Assert.False (anim.GetBool ("isWalking"));
	}

	[Fact]
	public void FirstClickPicksTheHandThenTheNamedSceneShowsItsInstructionsAndFadesIn () {
		Fresh.Scene ("Menu");
		Scenes.Common (13, 8);
		GameObject menu = new GameObject ("Menu");
		menu.AddComponent<SwitchMouseButtonOnClick> ();
		menu.AddComponent<ChangeSceneOnClick> ().sceneName = "SupervisorMorningDay1";
		ShowHandedInstructions shown = null;
		// The builder is registered before the click so that the scene load runs it, and shown
		// captures its object for later checks.
		Host.sceneBuilders ["SupervisorMorningDay1"] = () => {
			Scenes.Common (13, 8);
			shown = new GameObject ("Instructions").AddComponent<ShowHandedInstructions> ();
			shown.Left = Scenes.Child ("Left", shown.gameObject);
			shown.Right = Scenes.Child ("Right", shown.gameObject);
			shown.Left.SetActive (false);
			shown.Right.SetActive (false);
		};
		Scenes.Play (10);

		Host.PressMouse (1);
		Scenes.Play (1);
		Host.ReleaseMouse (1);
		Scenes.Play (2);
		Assert.True (GlobalState.reverseMouse);
		Assert.True (GlobalState.isPaused);
		Assert.Equal ("Menu", Host.loadedScene);

		Scenes.Play (8);
		Assert.Equal ("SupervisorMorningDay1", Host.loadedScene);
		Assert.True (shown.Left.activeSelf);
		// With reverseMouse set, Left shows and Right stays hidden.
		Assert.False (shown.Right.activeSelf);
		Assert.False (FadeInOut.fadeComplete);
		Scenes.Play (8);
		Assert.Equal (0f, Scenes.fade._img.color.a);
		Assert.False (GlobalState.isPaused);
	}
}
