/*
 * Holds the day-one home message scripts. Start registers this object in MessageFunctions and
 * fills any unset references by tag. The pay methods mark a GlobalState bill as paid and take its
 * amount from currentFunds. The cannot-pay method queues steps on InteractionManager that wait for
 * the conversation to end, fade out and load the bad ending.
 */
using UnityEngine;

public class MessageScriptsHomeDay1 : MonoBehaviour {

	public NavMeshAgent agent;
	public InteractIcon icon;
	Animator anim;

	public Conversation noGroceriesToday;


	void Start () {
		// Properly reference from the function
		MessageFunctions.MessageScriptReference = gameObject;

		if(agent == null)
		{
			// This lookup needs an object tagged Player; if there is none, FindGameObjectWithTag
			// returns null and this line throws.
			agent = GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshAgent>();
		}

		if(icon == null)
		{
			icon = GameObject.FindGameObjectWithTag("IconRoot").transform.GetChild(0).GetComponent<InteractIcon>();
		}

		if(anim == null)
		{
			// This runs after the agent lookup because the Animator is taken from the agent's own
			// GameObject.
			anim = agent.gameObject.GetComponent<Animator>();
		}
	}

	public void Bill_EconoPhone_CannotPay (){
		
		InteractionManager.actionComplete = true;
		
		// Each step is a triplet: an interaction, a check that sets actionComplete once its
		// condition holds, and an abort that only logs. This first step just waits for the open
		// conversation to close.
		InteractionManager.AppendInteraction(() => {
			GlobalState.isInAction = true;
		});
		
		InteractionManager.AppendCheck(() => {
			if(!GlobalState.isInConversation)
			{
				InteractionManager.actionComplete = true;
			}
		});
		
		InteractionManager.AppendAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});
		
		InteractionManager.AppendInteraction(() => {
			FadeInOut.FadeOut(false);
			GlobalState.isInAction = true;
		});
		
		InteractionManager.AppendCheck(() => {
			if(FadeInOut.fadeComplete)
			{
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
				// The scene loads only after the fade has finished, so the screen is already dark
				// when the ending appears.
				UnityEngine.SceneManagement.SceneManager.LoadScene("EndingCannotPay");
			}
		});
		
		InteractionManager.AppendAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});
		
	}

	public void Bill_EconoPhone_Pay_001a()
	{
		GlobalState.bills[0].paid = true;
		// This is a plain subtraction, and paid is set but never checked. Funds of 300 and an
		// amount of 120 leave 180, and a second call takes another 120.
		GlobalState.currentFunds -= GlobalState.bills[0].amount;
	}
	public void Bill_Mortgage_1_Pay_001a()
	{
		GlobalState.bills[1].paid = true;
		GlobalState.currentFunds -= GlobalState.bills[1].amount;
	}
	public void Bill_Groceries_Pay_001a2()
	{
		MessageFunctions.textBox.DisplayConversation(noGroceriesToday);
	}
}
