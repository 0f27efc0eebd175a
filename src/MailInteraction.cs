/*
 * Handles hover and clicks on this object. Hovering shows the selected interaction's icon and text
 * on the shared InteractIcon. One mouse button cycles through the interactions and the other
 * queues an action sequence on InteractionManager. That sequence walks the player's NavMeshAgent
 * to this object and plays the chosen conversation. It then reads the text box's last option to
 * append a mail check or the calendar, or to end the action. The mail check appends one
 * conversation for each bill due today, then a closing conversation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MailInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {

	public NavMeshAgent agent;
	public InteractIcon icon;
	public Interaction[] interactions;
	int currentInteraction = 0;
	public CalendarDisplay calendar;

	public Conversation noMail;
	public Conversation noMoreMail;
	
	/// <summary>
	/// When nothing is assigned in the Inspector, falls back to the object tagged Player for the
	/// agent and to the first child of the object tagged IconRoot for the icon.
	/// </summary>
	void Start(){
		if(agent == null){
			agent = GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshAgent>();
		}

		if(icon == null){
			icon = GameObject.FindGameObjectWithTag("IconRoot").transform.GetChild(0).GetComponent<InteractIcon>();
		}

	}
	
	void Update () {
		
	}

	public void OnPointerEnter(PointerEventData ev){
		if(!GlobalState.canAct) return;

		// With an empty interactions array, hovering shows nothing. Otherwise currentInteraction
		// indexes the array and is kept in range by the wrap in OnPointerUp.
		if(interactions.Length > 0){
			icon.CurrentImage = interactions[currentInteraction].icon;
			icon.ActionText = interactions[currentInteraction].actionText;
			icon.AttachedTo = this.gameObject;
		}
	}

	public void OnPointerDown(PointerEventData ev){ }

	public void OnPointerUp(PointerEventData ev){
		if(!GlobalState.canAct || interactions.Length == 0) return;

		// reverseMouse swaps the buttons: normally right cycles and left performs; reversed, left
		// cycles and right performs.
		if(GlobalState.reverseMouse){
			if(ev.button == PointerEventData.InputButton.Left){
				currentInteraction++;
				// Wraps to the start, so with three interactions repeated cycling goes 0, 1, 2, 0.
				if(currentInteraction >= interactions.Length) currentInteraction = 0;
				icon.CurrentImage = interactions[currentInteraction].icon;
				icon.ActionText = interactions[currentInteraction].actionText;
			}
			else if(ev.button == PointerEventData.InputButton.Right){
				icon.AttachedTo = null;
				PerformInteraction();
			}
		} else {
			if(ev.button == PointerEventData.InputButton.Right){
				currentInteraction++;
				if(currentInteraction >= interactions.Length) currentInteraction = 0;
				icon.CurrentImage = interactions[currentInteraction].icon;
				icon.ActionText = interactions[currentInteraction].actionText;
			}
			else if(ev.button == PointerEventData.InputButton.Left){
				icon.AttachedTo = null;
				PerformInteraction();
			}
		}
	}

	public void OnPointerExit(PointerEventData ev){
		if(!GlobalState.canAct) return;

		// Clears the icon only if this object still owns it, so leaving this object never clears
		// an icon that another object has since attached.
		if(icon.AttachedTo != null && icon.AttachedTo.Equals(this.gameObject)){
			icon.AttachedTo = null;
		}
	}

	void PerformInteraction(){
		interactWalk();
	}

	private void interactWalk(){
		// If InteractionManager.Stop() returns false, nothing is queued and the click has no
		// effect.
		if(!InteractionManager.Stop()) return;
		// Copied now so that cycling during the walk cannot change which conversation the later
		// step plays.
		int chosen = currentInteraction;

		// Each step is added as an interaction that starts it, a check that sets
		// InteractionManager.actionComplete once it is finished, and an abort.
		InteractionManager.AddInteraction(delegate{
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", true);
			agent.SetDestination(this.gameObject.transform.position);
		});
		InteractionManager.AddCheck(delegate{
			// remainingDistance is only meaningful once the path has been computed. Arrival also
			// needs the agent to have no path or to have stopped moving.
			if(!agent.pathPending){
				if(agent.remainingDistance <= agent.stoppingDistance){
					if(!agent.hasPath || agent.velocity.sqrMagnitude == 0f){
						InteractionManager.actionComplete = true;
						agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);
					}
				}
			}
		});
		InteractionManager.AddAbort(delegate{
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);
			agent.SetDestination(agent.transform.position);
		});
		InteractionManager.AddInteraction(delegate{
			GlobalState.isInAction = true;
			if(icon.AttachedTo != null){
				icon.AttachedTo = null;
			}
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);
			MessageFunctions.textBox.DisplayConversation(interactions[chosen].conv);
		});
		InteractionManager.AddCheck(delegate{
			if(!GlobalState.isInConversation){
				InteractionManager.actionComplete = true;
				// Option 0 appends the mail check and option 2 the calendar, and each clears
				// isInAction in its last step. Any other option ends the action here.
				switch(MessageFunctions.textBox.lastOption){
					case 0: CheckMail(); break;
					case 2: ShowCalendar(); break;
					default: InteractionManager.actionComplete = true; GlobalState.isInAction = false; break;
				}
			}
		});
		// Aborting the conversation step only logs an error.
		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});
	}

	private void CheckMail(){
		bool foundMail = false;
		for(int i = 0; i < GlobalState.bills.Length;++i){
			// A bill is shown only on its discovery day and only once, because marking it
			// discovered stops a second check that day from repeating it. Example: bills with
			// discDay 3, 3 and 5 on day 3 append two bill conversations, then noMoreMail.
			if(!GlobalState.bills[i].discovered && GlobalState.bills[i].discDay == GlobalState.currentDate.Day){
				Debug.Log(i);
				foundMail = true;
				GlobalState.bills[i].discovered = true;
				// Copied into a local declared in each iteration, so each appended step displays
				// its own bill's conversation when it runs later.
				Bill bill = GlobalState.bills[i];
				InteractionManager.AppendInteraction(delegate{
					GlobalState.isInAction = true;
					Debug.Log(i);
					MessageFunctions.textBox.DisplayConversation(bill.discConv);
				});
				InteractionManager.AppendCheck(delegate{
					if(!GlobalState.isInConversation){
						InteractionManager.actionComplete = true;
					}
				});
				InteractionManager.AppendAbort( delegate{
					Debug.LogError("Abort on blocking sequence!");
				});
			}
		}

		// The closing step is the one that clears isInAction. noMoreMail follows any bills found;
		// noMail is shown when none were due.
		if(foundMail){
			InteractionManager.AppendInteraction(delegate{
				GlobalState.isInAction = true;
				MessageFunctions.textBox.DisplayConversation(noMoreMail);
			} );
			InteractionManager.AppendCheck(delegate{
				if(!GlobalState.isInConversation){
					InteractionManager.actionComplete = true;
					GlobalState.isInAction = false;
				}
			});
			InteractionManager.AppendAbort(delegate{
				Debug.LogError("Abort on blocking sequence!");
			});
		}else{
			InteractionManager.AppendInteraction(delegate{
				GlobalState.isInAction = true;
				MessageFunctions.textBox.DisplayConversation(noMail);
			} );
			InteractionManager.AppendCheck(delegate{
				if(!GlobalState.isInConversation){
					InteractionManager.actionComplete = true;
					GlobalState.isInAction = false;
				}
			});
			InteractionManager.AppendAbort(delegate{
				Debug.LogError("Abort on blocking sequence!");
			});
		}
	}

	/// <summary>
	/// Opens the calendar and waits until GlobalState.isInMenu is false before ending the action.
	/// </summary>
	private void ShowCalendar(){
		InteractionManager.AppendInteraction(delegate{
			calendar.Show();
		});
		InteractionManager.AppendCheck(delegate{
			if(!GlobalState.isInMenu){
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			}
		});
		InteractionManager.AppendAbort( delegate{
			Debug.LogError("Abort on blocking sequence!");
		});
	}
}
