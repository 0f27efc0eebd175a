/*
 * Lets the player hover this object to show its current interaction on a shared icon, cycle
 * through its interactions with one mouse button, and trigger the chosen one with the other.
 * Triggering queues a two-step sequence with InteractionManager: first walk the player's
 * NavMeshAgent to this object, then show the chosen interaction's conversation. Each step is
 * registered as an action, a check that sets InteractionManager.actionComplete, and an abort, in
 * that order. GlobalState.canAct gates all pointer handling, and GlobalState.isInAction is held
 * true from the conversation's start until it closes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class DemoDoorInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
	
	public UnityEngine.NavMeshAgent agent;
	public InteractIcon icon;
	public Interaction[] interactions;
	
	/// <summary>
	/// Index into interactions of the entry shown on the icon and run on click; the wrap in
	/// OnPointerUp keeps it within 0..Length-1.
	/// </summary>
	private int currentInteraction;
	
	// Use this for initialization
	void Start () {
		// Inspector-assigned references win; otherwise the agent comes from the object tagged
		// Player and the icon from the first child of the object tagged IconRoot.
		if(agent == null) {
			agent = GameObject.FindGameObjectWithTag("Player").GetComponent<UnityEngine.NavMeshAgent>();
		}
		
		if(icon == null) {
			icon = GameObject.FindGameObjectWithTag("IconRoot").transform.GetChild(0).GetComponent<InteractIcon>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnPointerEnter(PointerEventData ev)
	{
	    if(!GlobalState.canAct) {
	    	return;
	    }

	    // An empty interactions array leaves the icon untouched, so this object never claims it.
	    if(interactions.Length > 0) {
			icon.CurrentImage = interactions[currentInteraction].icon;
			icon.ActionText = interactions[currentInteraction].actionText;
			icon.AttachedTo = gameObject;
		}
	}
	
	public void OnPointerDown(PointerEventData ev) {
	}
	
	public void OnPointerUp(PointerEventData ev)
	{
	    if(!GlobalState.canAct || interactions.Length == 0) {
	    	return;
	    }

	    // reverseMouse swaps the buttons: by default right cycles and left performs, reversed left
	    // cycles and right performs. Cycling wraps, e.g. with 3 interactions index 2 becomes 3 and
	    // resets to 0.
	    if(GlobalState.reverseMouse) {
	    	if(ev.button == PointerEventData.InputButton.Left) {
				currentInteraction++;
				if(currentInteraction >= interactions.Length) {
					currentInteraction = 0;
				}
			
				icon.CurrentImage = interactions[currentInteraction].icon;
				icon.ActionText = interactions[currentInteraction].actionText;
			} 
			else if(ev.button == PointerEventData.InputButton.Right) {
				// The icon is released before the sequence is queued so it no longer points at
				// this object while the player walks.
				icon.AttachedTo = null;
				
				PerformInteraction();
			}
		}
		else {
	    	if(ev.button == PointerEventData.InputButton.Right) {
				currentInteraction++;
				if(currentInteraction >= interactions.Length) {
					currentInteraction = 0;
				}
			
				icon.CurrentImage = interactions[currentInteraction].icon;
				icon.ActionText = interactions[currentInteraction].actionText;
			} 
			else if(ev.button == PointerEventData.InputButton.Left) {
				icon.AttachedTo = null;
				
				PerformInteraction();
			}
		}
	}
	
	public void OnPointerExit(PointerEventData ev)
	{
	    if(!GlobalState.canAct) {
	    	return;
	    }

	   	// Only clear the icon if this object owns it, so leaving here does not erase an icon
	   	// another object has just claimed.
	   	if(icon.AttachedTo != null && icon.AttachedTo.Equals(gameObject))
		{
			icon.AttachedTo = null;
		}
	}
	
	void PerformInteraction()
	{
		// Both the Walk case and the default case run the walk sequence.
		switch(interactions[currentInteraction].type) {
			case InteractType.Walk:
				interactWalk();
				break;
			default:
				interactWalk();
				break;
		}
	}
	
	void interactWalk()
	{
		//===Setup interaction stack for later===
		if (!InteractionManager.Stop()) {
			return;
		}
		// Copied now so the conversation shown later is the one picked at click time, even if
		// currentInteraction is cycled while the player walks.
		int chosen = currentInteraction;
		InteractionManager.AddInteraction(() => {
			//Walk up to the interaction point
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", true);
			agent.SetDestination(gameObject.transform.position);
		});

		InteractionManager.AddCheck(() => {
			// Arrival needs a computed path, remaining distance within stopping distance, and
			// either no path left or zero velocity; remainingDistance is not meaningful while
			// pathPending is true.
			if (!agent.pathPending) {
	            if (agent.remainingDistance <= agent.stoppingDistance) {
	                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f) {
						//action complete
						InteractionManager.actionComplete = true;
						agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);
	                }
	            }
	        }
		});

		InteractionManager.AddAbort(() => {
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);
			// Aborting halts the walk by making the agent's current position its destination.
			agent.SetDestination(agent.transform.position);
		});

		InteractionManager.AddInteraction(() => {
			GlobalState.isInAction = true;

            if(icon.AttachedTo != null)
			{
				icon.AttachedTo = null;
				
			}

			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);

			MessageFunctions.textBox.DisplayConversation(interactions[chosen].conv);
		});

		InteractionManager.AddCheck(() => {
			// isInAction, set by the action above, stays true until the conversation closes.
			if(!GlobalState.isInConversation) {
				//action complete
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			}
		});

		InteractionManager.AddAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});

	}
}
