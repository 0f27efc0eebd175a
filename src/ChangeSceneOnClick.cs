/*
 * On any left or right mouse release while GlobalState.canAct is set, queues a step that pauses
 * the game and starts a fade-out. A check then unpauses and loads sceneName once
 * FadeInOut.fadeComplete is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Simple no-frills method for changing the scene (level) of the game.
/// </summary>
public class ChangeSceneOnClick : MonoBehaviour {

	public string sceneName;

	void Update () {
		if (GlobalState.canAct) {
			if (Input.GetMouseButtonUp (0) || Input.GetMouseButtonUp (1)) {
				InteractionManager.AddInteraction(()=> {
					GlobalState.isPaused = true;
					FadeInOut.FadeOut (false);
				});
				InteractionManager.AddCheck (() => {
					if(FadeInOut.fadeComplete) {
						InteractionManager.actionComplete = true;
						GlobalState.isPaused = false;
						// isPaused is cleared before the load, so the next scene does not start
						// paused.
						SceneManager.LoadScene (sceneName);
					}
				});
				InteractionManager.AddAbort (() => {
					Debug.LogError ("Abort called on blocking sequence.");
				});
			}
		}
	}
}
