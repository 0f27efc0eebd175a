/*
 * Registers this object as the target for conversation message commands in its scene, and fills
 * any unset agent, icon and animator from the Player and IconRoot tagged objects. It defines no
 * message handlers of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MessageScriptsEveningDay1 : MonoBehaviour {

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
			icon = GameObject.FindGameObjectWithTag ("IconRoot").transform.GetChild (0).GetComponent<InteractIcon> ();
		}
		// The animator comes from the agent's object, so the agent lookup above must run first.
		if (anim == null) {
			anim = agent.gameObject.GetComponent<Animator> ();
		}
	}
}
