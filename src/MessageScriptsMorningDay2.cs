/*
 * Holds the day-two morning message scripts. Start registers this object and resolves the player,
 * icon and animator like the home scripts, and the supervisor step pays the daily wage.
 */
using UnityEngine;

public class MessageScriptsMorningDay2 : MonoBehaviour {

	public NavMeshAgent agent;
	public InteractIcon icon;
	Animator anim;


	void Start () {
		// Properly reference from the function
		MessageFunctions.MessageScriptReference = gameObject;

		if(agent == null)
		{
			agent = GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshAgent>();
		}

		if(icon == null)
		{
			icon = GameObject.FindGameObjectWithTag("IconRoot").transform.GetChild(0).GetComponent<InteractIcon>();
		}

		if(anim == null)
		{
			anim = agent.gameObject.GetComponent<Animator>();
		}
	}

	public void Supervisor_Day2_Intro_005 (){
		// Adds one day's wage on every call. Funds of 50 with a salaryDaily of 100 become 150.
		GlobalState.currentFunds += GlobalState.salaryDaily;
	}
}
