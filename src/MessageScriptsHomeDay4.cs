/*
 * Holds the day-four home message scripts and resolves references the same way as the day-one
 * scripts. The grocery payment is a queued InteractionManager sequence: it hides the box, fades
 * out, deducts the bill, fades in, then shows groceriesDone. Other bills are deducted directly.
 * The cannot-pay and guest paths end by loading the bad-ending or demo-end scene.
 */
using UnityEngine;

public class MessageScriptsHomeDay4 : MonoBehaviour {

	public NavMeshAgent agent;
	public InteractIcon icon;
	Animator anim;

	public Conversation groceriesDone;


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

	/// <summary>
	/// This waits for the current conversation to close, then fades out and loads EndingCannotPay
	/// once the fade completes.
	/// </summary>
	public void Bill_Groceries_CannotPay (){
		
		InteractionManager.actionComplete = true;
		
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
				UnityEngine.SceneManagement.SceneManager.LoadScene("EndingCannotPay");
			}
		});
		
		InteractionManager.AppendAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});
		
	}
	public void Bill_Groceries_Pay_001a2 (){

		// Message processing is blocking, pause exectution until text is complete
		
		InteractionManager.actionComplete = true;

		// The box is hidden before the fade starts, so no text stays on screen while it darkens.
		MessageFunctions.textBox.boxRoot.SetActive (false);

		InteractionManager.AppendInteraction(() => {
			GlobalState.isInAction = true;
			FadeInOut.FadeOut(false);

		});
		
		InteractionManager.AppendCheck(() => {
			if(FadeInOut.fadeComplete)
			{
				InteractionManager.actionComplete = true;
				// Payment happens inside the fade-out check, so funds change only once the screen
				// is dark. For example, funds of 200 and an amount of 80 leave 120.
				GlobalState.bills[3].paid = true;
				GlobalState.currentFunds -= GlobalState.bills[3].amount;
			}
		});
		
		InteractionManager.AppendAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});

		InteractionManager.AppendInteraction(() => {
			GlobalState.isInAction = true;
			// The fade-in starts only after the deduction step's check has passed.
			FadeInOut.FadeIn(false);
		});
		
		InteractionManager.AppendCheck(() => {
			if(FadeInOut.fadeComplete)
			{
				InteractionManager.actionComplete = true;

			}
		});
		
		InteractionManager.AppendAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});

		InteractionManager.AppendInteraction(() => {
			GlobalState.isInAction = true;
			// groceriesDone appears only after the fade-in completes. The final check releases
			// isInAction when that conversation closes.
			MessageFunctions.textBox.DisplayConversation(groceriesDone);
		});
		
		InteractionManager.AppendCheck(() => {
			if(!GlobalState.isInConversation)
			{
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			}
		});
		
		InteractionManager.AppendAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});

	}

	public void Bill_LateFees_Pay_001a (){
		GlobalState.bills[4].paid = true;
		// This is a direct deduction with no queue or guard. Funds of 150 and a fee of 30 leave
		// 120.
		GlobalState.currentFunds -= GlobalState.bills[4].amount;
	}
	public void Bill_Mortgage_1_Pay_001a()
	{
		GlobalState.bills[1].paid = true;
		GlobalState.currentFunds -= GlobalState.bills[1].amount;
	}

	public void Home_Guest_DarkSpot_002a2 (){
		// The fade-out starts straight away, with nothing queued on InteractionManager.
		FadeInOut.FadeOut (true);
	}
	public void Home_Guest_DarkSpot_002a4 (){

		// Unlike the bill sequences, this does not set actionComplete before queuing. It waits for
		// the conversation to close, then loads DemoEnd.
		InteractionManager.AppendInteraction(() => {
			GlobalState.isInAction = true;
		});
		
		InteractionManager.AppendCheck(() => {
			if(!GlobalState.isInConversation)
			{
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
				UnityEngine.SceneManagement.SceneManager.LoadScene("DemoEnd");
			}
		});
		
		InteractionManager.AppendAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});
	}
}
