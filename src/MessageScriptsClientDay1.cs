/*
 * Registers this object as MessageFunctions.MessageScriptReference, so conversation commands sent
 * by name through SendMessage reach its public methods. It fills any unset agent, icon or animator
 * from the objects tagged Player and IconRoot. Client_Day1_TimeLimit_001 appends a fade-out and
 * then loads SupervisorEveningDay1 once the fade is done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MessageScriptsClientDay1 : MonoBehaviour {

	public UnityEngine.NavMeshAgent agent;
	public InteractIcon icon;
	Animator anim;

	// Use this for initialization
	void Start () {

		// Init references for event script
		MessageFunctions.MessageScriptReference = this.gameObject;
		if (agent == null) {
			agent = GameObject.FindGameObjectWithTag ("Player").GetComponent<UnityEngine.NavMeshAgent> ();
		}
		if (icon == null) {
			// The icon is expected on the first child of the IconRoot-tagged object.
			icon = GameObject.FindGameObjectWithTag ("IconRoot").transform.GetChild (0).GetComponent<InteractIcon> ();
		}
		if (anim == null) {
			anim = agent.gameObject.GetComponent<Animator> ();
		}
	}

	/// <summary>
	/// Reached by name through SendMessage, so renaming it stops any conversation command that
	/// names it.
	/// </summary>
	public void Client_Day1_TimeLimit_001() {
		InteractionManager.AppendInteraction(()=> {
			FadeInOut.FadeOut(false);
			GlobalState.isInAction = true;
		});
		InteractionManager.AppendCheck (() => {
			if(FadeInOut.fadeComplete) {
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
				SceneManager.LoadScene("SupervisorEveningDay1");
			}
		});
		InteractionManager.AppendAbort (() => {
			Debug.LogError("Abort called on blocking sequence.");
		});
	}

}
