/*
 * Sends the player's NavMeshAgent to the world point clicked on this object. The click first stops
 * the queued interactions, then queues a walk with its animation, an arrival check and an abort
 * that halts the agent where it stands.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Basic front-end script for moving an agent to a point in the world
/// </summary>
public class MoveAgentToPoint : MonoBehaviour, IPointerClickHandler {

	public UnityEngine.NavMeshAgent agent;

	// Use this for initialization
	void Start () {
		if (agent == null) {
			agent = GameObject.FindGameObjectWithTag ("Player").GetComponent<UnityEngine.NavMeshAgent> ();
		}
	}

	public void OnPointerClick(PointerEventData ev) {
		// If InteractionManager.Stop returns false, the click is ignored and nothing is queued.
		if (!InteractionManager.Stop ()) {
			return;
		}
		// The point is read at click time and captured, so the queued walk uses this click's
		// position.
		Vector3 point = ev.pointerCurrentRaycast.worldPosition;

		InteractionManager.AddInteraction (() => {
			agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", true);
			agent.SetDestination (point);
		});
		InteractionManager.AddCheck (() => {
			if (!agent.pathPending) {
				if (agent.remainingDistance <= agent.stoppingDistance) {
					// Arrival needs a finished path computation, a position within stopping
					// distance, and either no path left or zero velocity.
					if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f) {
						InteractionManager.actionComplete = true;
						agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", false);
					}
				}
			}
		});
		InteractionManager.AddAbort (() => {
			agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", false);
			agent.SetDestination (agent.transform.position);
		});
	}
}
