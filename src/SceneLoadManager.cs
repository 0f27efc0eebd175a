/*
 * Starts each scene; every scene has one. Awake sets the game's date and hour to the scene's own,
 * and Start fades the scene in. Once the fade-in is complete the game is unpaused and the scene's
 * OnSceneLoadInteraction, where it has one, begins.
 */
using System;
using UnityEngine;

public class SceneLoadManager : MonoBehaviour {

	public int day = 13;
	public int hour = 8;
	public OnSceneLoadInteraction onSceneLoad;

	bool loaded;

	void Awake () {
		SceneHelper.sceneLoad = this;
		DateTime date = GlobalState.currentDate;
		GlobalState.currentDate = new DateTime (date.Year, date.Month, day, hour, 0, 0);
		GlobalState.timeOfDay = hour;
	}

	void Start () {
		FadeInOut.FadeIn ();
	}

	void Update () {
		if (!loaded && FadeInOut.fadeComplete) {
			loaded = true;
			GlobalState.isPaused = false;
			if (onSceneLoad != null) {
				onSceneLoad.SceneLoaded ();
			}
		}
	}
}
