/*
 * On SceneLoaded, queues one step that stops the player's walking animation and opens conv,
 * holding isInAction until the conversation closes. The agent comes from the inherited Start,
 * since this class declares no Start of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SupervisorMorningDay1Load : OnSceneLoadInteraction {

	public Conversation conv;

	public override void SceneLoaded() {
		InteractionManager.AddInteraction(()=> {
			GlobalState.isInAction = true;
			agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", false);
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
	}
}
