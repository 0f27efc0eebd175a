using UnityEngine;

/// <summary>
/// This class is to allow the game to initiate an interaction when the scene is switched, without the player being forced to move.
/// </summary>
public class OnSceneLoadInteraction : MonoBehaviour {

	public UnityEngine.NavMeshAgent agent;

	// Use this for initialization
	void Start () {
		if (agent == null) {
			agent = GameObject.FindGameObjectWithTag ("Player").GetComponent<UnityEngine.NavMeshAgent> ();
		}
	}

	public virtual void SceneLoaded() {

	}
}
