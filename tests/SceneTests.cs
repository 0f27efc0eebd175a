/*
 * The talks that start a scene, the scripts that end one, and the rule of who may
 * act that every sequence rests on.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Covers the talks that start a scene, through Starts, and the message scripts that fade or load
/// when a talk reaches them. Success is read from the log, fade alpha, Host.loadedScene and
/// GlobalState. The last test sets each hold flag in turn by reflection and checks what canAct,
/// canConverse, AddInteraction and Stop then allow.
/// </summary>
public class SceneTests {

	/// <summary>
	/// isPaused is set first, so the scene begins held. The new component becomes the scene's
	/// onSceneLoad, and the test fills in its talks afterwards.
	/// </summary>
	static T Starts<T> (int day, int hour) where T : OnSceneLoadInteraction, new() {
		GlobalState.isPaused = true;
		Scenes.Common (day, hour);
		T load = new GameObject ("Supervisor").AddComponent<T> ();
		Scenes.sceneLoad.onSceneLoad = load;
		return load;
	}

	static Animator Supervisor () {
		return new GameObject ("SupervisorModel").AddComponent<Animator> ();
	}

	[Fact]
	public void MorningOfDayOneTalksOnceFadedIn () {
		StringWriter log = Fresh.Scene ("SupervisorMorningDay1");
		SupervisorMorningDay1Load load = Starts<SupervisorMorningDay1Load> (13, 8);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsEveningDay1> ();
		load.conv = Scenes.Talk (Scenes.Say ("Boss", "Welcome to your first day."));
		// Four frames in, the game is still paused and no talk has started. After thirty more
		// frames, the talk has run and the pause is lifted.
		Scenes.Play (4);
		Assert.True (GlobalState.isPaused);
		Assert.False (GlobalState.isInConversation);
		Scenes.Play (30);
		Assert.False (GlobalState.isPaused);
		Assert.Contains ("Boss: Welcome to your first day.", log.ToString ());
		Assert.True (GlobalState.canAct);
		Assert.Equal (13, GlobalState.currentDate.Day);
	}

	[Fact]
	public void MorningOfDayTwoTalksPaysTheWageAndMovesOn () {
		Fresh.Scene ("SupervisorMorningDay2");
		SupervisorMorningDay2Load load = Starts<SupervisorMorningDay2Load> (14, 8);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsMorningDay2> ();
		// Reaching the Supervisor_Day2_Intro_005 message is what pays the wage, so funds go from
		// 300 to 400.
		load.conv = Scenes.Talk (Scenes.Runs ("Supervisor_Day2_Intro_005", Scenes.Say ("Boss", "Here is yesterday's wage.")));
		load.nextScene = "ClientDay2";
		load.anim = Supervisor ();
		Scenes.Play (50);
		Assert.True (load.anim.GetBool ("StartSitting"));
		Assert.Equal (400f, GlobalState.currentFunds);
		Assert.Equal ("ClientDay2", Host.loadedScene);
		Assert.True (GlobalState.isPaused);
	}

	[Theory]
	[InlineData (true, "Boss: You found dirt.")]
	[InlineData (false, "Boss: You found nothing.")]
	public void EveningOfDayOneTalksThenAsksAfterTheDirtAndMovesOn (bool foundDirt, string reply) {
		StringWriter log = Fresh.Scene ("SupervisorEveningDay1");
		SupervisorEveningDay1Load load = Starts<SupervisorEveningDay1Load> (13, 17);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsEveningDay1> ();
		load.conv = Scenes.Talk (Scenes.Say ("Boss", "How did it go?"));
		load.hasDirt = Scenes.Talk (Scenes.Say ("Boss", "You found dirt."));
		load.noDirt = Scenes.Talk (Scenes.Say ("Boss", "You found nothing."));
		load.nextScene = "HomeDay1";
		load.anim = Supervisor ();
		// foundDirt chooses the reply. The other reply must not appear anywhere in the log.
		GlobalState.foundDirt = foundDirt;
		Scenes.Play (60);
		string seen = log.ToString ();
		Assert.True (seen.IndexOf ("Boss: How did it go?") < seen.IndexOf (reply));
		Assert.DoesNotContain (foundDirt ? "nothing" : "dirt.", seen);
		Assert.Equal ("HomeDay1", Host.loadedScene);
	}

	[Fact]
	public void ClientTimeLimitFadesOutToTheSupervisorsEvening () {
		Fresh.Scene ("ClientDay1");
		Scenes.Common (13, 10);
		new GameObject ("MessageScripts").AddComponent<MessageScriptsClientDay1> ();
		Scenes.Play (10);
		// After four frames the fade has begun, but the load has not happened yet. It comes a few
		// frames later.
		Scenes.textBox.DisplayConversation (Scenes.Talk (Scenes.Runs ("Client_Day1_TimeLimit_001", Scenes.Say ("You", "It is getting late."))));
		Scenes.Play (4);
		Assert.True (Scenes.fade._img.color.a > 0f);
		Assert.Equal ("ClientDay1", Host.loadedScene);
		Scenes.Play (10);
		Assert.Equal ("SupervisorEveningDay1", Host.loadedScene);
	}

	[Fact]
	public void GuestsDarkSpotFadesToBlackAtOnceThenEndsTheDemoAfterTheTalk () {
		StringWriter log = HomeTests.Home (16);
		Message end = Scenes.Runs ("Home_Guest_DarkSpot_002a4", Scenes.Say ("Guest", "We will meet again."));
		// The dark spot message makes the screen fully black within two frames. Reaching the 002a4
		// message after it ends the demo.
		Scenes.textBox.DisplayConversation (Scenes.Talk (Scenes.Runs ("Home_Guest_DarkSpot_002a2", Scenes.Say ("Guest", "Look at that dark spot.", end))));
		Host.Frame (0.1f);
		Host.Frame (0.1f);
		Assert.Equal (1f, Scenes.fade._img.color.a);
		Scenes.Play (20);
		Assert.Contains ("Guest: We will meet again.", log.ToString ());
		Assert.Equal ("DemoEnd", Host.loadedScene);
	}

	[Theory]
	[InlineData ("isPaused")]
	[InlineData ("isInAction")]
	[InlineData ("isInConversation")]
	[InlineData ("isInMenu")]
	public void NothingNewStartsWhileTheGameIsHeldAndOnlyAPauseStopsTheBox (string hold) {
		Fresh.Scene ("ClientDay1");
		new GameObject ("InteractionManager").AddComponent<InteractionManager> ();
		Host.Frame (0.1f);
		Assert.True (GlobalState.canAct);
		// Reflection sets the field by its name, so each InlineData string must match a
		// GlobalState field exactly.
		typeof (GlobalState).GetField (hold).SetValue (null, true);
		Assert.False (GlobalState.canAct);
		Assert.False (InteractionManager.AddInteraction (() => { }));
		Assert.False (InteractionManager.Stop ());
		// Every hold blocks new interactions and Stop. canConverse is false only under isPaused,
		// so a conversation box can still run under the other three holds.
		Assert.Equal (hold != "isPaused", GlobalState.canConverse);
	}
}
