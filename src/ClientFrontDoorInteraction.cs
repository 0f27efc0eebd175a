/*
 * Lets the player click a door, walk up to it and read a conversation; accepting fades out and
 * loads nextScene. Pointer handlers show the icon with the current interaction's text, cycle the
 * selection with one button and start interactWalk with the other. interactWalk queues three
 * action, check and abort triples on InteractionManager: walk, talk, then fade and load. When too
 * little furniture has been cleaned, the talk step's check stops the queue, so the fade never
 * runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ClientFrontDoorInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {

	public NavMeshAgent agent;

	public InteractIcon icon;

	public Interaction[] interactions;

    public Conversation notEnoughFurniture;

    private int currentInteraction;

    /// <summary>
    /// Scene name passed to SceneManager.LoadScene after the fade. It must be a scene included in
    /// the build settings.
    /// </summary>
    public string nextScene;

    // Use this for initialization
    void Start () {
		if (agent == null) {
			agent = GameObject.FindGameObjectWithTag ("Player").GetComponent<NavMeshAgent> ();
		}

		if (icon == null) {
			icon = GameObject.FindGameObjectWithTag ("IconRoot").transform.GetChild (0).GetComponent<InteractIcon>();
		}
    }

	// Update is called once per frame
	void Update () {
	}

	public void OnPointerEnter(PointerEventData ev) {
		if (!GlobalState.canAct) {
			return; //Exit out.
		}

		if (interactions.Length > 0) {
			//Set image off first object.
			icon.CurrentImage = interactions [currentInteraction].icon;
			icon.ActionText = interactions [currentInteraction].actionText;
			icon.AttachedTo = gameObject;
		}
	}

	public void OnPointerDown(PointerEventData ev) {
	}

	public void OnPointerUp(PointerEventData ev) {

		// Returns early when there are no interactions, so the indexing below and in
		// PerformInteraction always finds an element.
		if (!GlobalState.canAct || interactions.Length == 0) {
			return; //Exit out.
		}

		if (GlobalState.reverseMouse) {
			
			//Reverse Left/Right Click. Left Click Gives Us Cursor. Right Click Use.
			if (ev.button == PointerEventData.InputButton.Left) {
				currentInteraction++;
				if (currentInteraction >= interactions.Length) {
					currentInteraction = 0;
				}
				icon.CurrentImage = interactions [currentInteraction].icon;
				icon.ActionText = interactions [currentInteraction].actionText;
			} else if (ev.button == PointerEventData.InputButton.Right) {
				icon.AttachedTo = null;
				PerformInteraction ();
			}

		} else {
		
			//Left Click Use. Right Click Cursor.
			if (ev.button == PointerEventData.InputButton.Right) {
				currentInteraction++;
				if (currentInteraction >= interactions.Length) {
					currentInteraction = 0;
				}
				icon.CurrentImage = interactions [currentInteraction].icon;
				icon.ActionText = interactions [currentInteraction].actionText;
			} else if (ev.button == PointerEventData.InputButton.Left) {
				icon.AttachedTo = null;
				PerformInteraction ();
			}
		}
	}

	public void OnPointerExit(PointerEventData ev) {
		if (!GlobalState.canAct) {
			return; //Exit out.
		}

		if (icon.AttachedTo != null && icon.AttachedTo.Equals(gameObject)) {
			icon.AttachedTo = null;
		}
	}

	//Performs the current interaction.
	private void PerformInteraction() {
		// The Walk case and the default both call interactWalk, so every type gives the same
		// sequence.
		switch (interactions[currentInteraction].type) {
		case InteractType.Walk:
			interactWalk ();
			break;
		default:
			interactWalk ();
			break;
		}
	}

    //MOVE: Interaction Sequences.
    private void interactWalk()
    {
		if (!InteractionManager.Stop()) {
			return; //Exit out.
		}
		// Captured so that cycling the selection during the walk doesn't change the conversation.
		int chosen = currentInteraction;

		InteractionManager.AddInteraction (() => {
			agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", true);
			// The destination is the door's own position; the check below decides when the agent
			// has arrived.
			agent.SetDestination (gameObject.transform.position);
		});

		InteractionManager.AddCheck (() => {
			if (!agent.pathPending)
			{
				if (agent.remainingDistance <= agent.stoppingDistance)
				{
					if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
					{
						InteractionManager.actionComplete = true;
						agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", false);
					}
				}
			}
		});

		InteractionManager.AddAbort (() => {
			//Cancelling.
			agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", false);
			agent.SetDestination (agent.transform.position);
		});

		InteractionManager.AddInteraction (() => {
			GlobalState.isInAction = true;
			if(icon.AttachedTo != null) {
				icon.AttachedTo = null;
			}

			agent.gameObject.GetComponent<Animator> ().SetBool ("isWalking", false);
			// The furniture count is read when this step starts, not when it is queued.
			if (GlobalState.cleanedFurniture >= GlobalState.minimumFurniture) {
				MessageFunctions.textBox.DisplayConversation (interactions [chosen].conv);
			} else {
				MessageFunctions.textBox.DisplayConversation (notEnoughFurniture);
			}
		});

		InteractionManager.AddCheck (() => {
			if (!GlobalState.isInConversation) {
				InteractionManager.actionComplete = true;
				// Stop clears the remaining fade step and runs the head abort, which is still this
				// step's "Self Abort." log. The manager's Count guards then cope with the emptied
				// lists.
				if(GlobalState.cleanedFurniture < GlobalState.minimumFurniture) {
					GlobalState.isInAction = false;
					InteractionManager.Stop();
				}
			}
		});

		InteractionManager.AddAbort (() => {
			Debug.Log ("Self Abort.");
		});

		InteractionManager.AddInteraction (() => {
			// Option 0 starts the fade. Any other option ends the sequence at once and clears
			// isInAction, and the fade check is skipped.
			if (MessageFunctions.textBox.lastOption == 0) {
				FadeInOut.FadeOut (false);
			} else {
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			}
		});

		InteractionManager.AddCheck (() => {
			// The scene loads only after FadeInOut reports that the fade is done.
			if (FadeInOut.fadeComplete) {
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
				SceneManager.LoadScene (nextScene);
			}
		});

		InteractionManager.AddAbort (() => {
			Debug.LogError ("Abort called on blocking sequence.");
		});
    }
}
