/*
 * Puts the animator into its sitting state at Start. On SceneLoaded it queues three steps in
 * order: the conversation, a fade-out that completes when FadeInOut.fadeComplete is set, and a
 * final step that pauses the game and loads nextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class SupervisorMorningDay2Load : OnSceneLoadInteraction {

	public Conversation conv;
	public string nextScene;
	public Animator anim;

	// Use this for initialization
	void Start () {
		anim.SetBool ("StartSitting", true);
	}

	public override void SceneLoaded() {
		// isInAction stays set until the check sees the conversation has closed.
		InteractionManager.AddInteraction(()=> {
			GlobalState.isInAction = true;
			MessageFunctions.textBox.DisplayConversation(conv);
		});
		InteractionManager.AddCheck (() => {
			if(!GlobalState.isInConversation) {
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			}
		});
		InteractionManager.AddAbort (() => {
			Debug.LogError("Abort called on blocking sequence.");
		});

		// Pause and switch scenes
		InteractionManager.AddInteraction(()=> {
			FadeInOut.FadeOut(false);
		});
		InteractionManager.AddCheck (() => {
			if(FadeInOut.fadeComplete) {
				InteractionManager.actionComplete = true;
			}
		});
		InteractionManager.AddAbort (() => {
			Debug.LogError("Abort called on blocking sequence.");
		});
		// Completion is flagged inside this step before the load, so its empty check needs no
		// condition; isPaused remains true for the next scene.
		InteractionManager.AddInteraction(()=> {
			GlobalState.isInAction = false;
			GlobalState.isPaused = true;
			InteractionManager.actionComplete = true;
			SceneManager.LoadScene(nextScene);
		});
		InteractionManager.AddCheck (() => {
		});
		InteractionManager.AddAbort (() => {
			Debug.LogError("Abort called on blocking sequence.");
		});
	}
}
