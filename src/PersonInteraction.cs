/*
 * Handles hover, cycling and clicks like MailInteraction, but the hover text is always pName. The
 * player walks to the nearest of four approach points around this object rather than to its
 * centre. The points sit at the renderer's bounds extents on plus and minus x and z, and are
 * snapped to the nav mesh shortly after Start. The queued sequence walks to the chosen point and
 * then plays the selected conversation. Once that conversation's hasRead is set, alreadyTalked
 * plays instead. isInAction is cleared when the text box closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PersonInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {

	public NavMeshAgent agent;
	public InteractIcon icon;
	public Interaction[] interactions;
	public string pName;
	int currentInteraction = 0;
	/// <summary>
	/// Approach points: 0 is +x, 1 is -x, 2 is +z and 3 is -z from the transform position. Filled
	/// in Start and adjusted by setWalkTo.
	/// </summary>
	Vector3[] walkTo;
	Animator anim;

	public Conversation alreadyTalked;
	
	void Start(){
		if(agent == null){
			agent = GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshAgent>();
		}

		if(icon == null){
			icon = GameObject.FindGameObjectWithTag("IconRoot").transform.GetChild(0).GetComponent<InteractIcon>();
		}

		if(anim == null){
			anim = agent.gameObject.GetComponent<Animator>();
		}

		// Resets only the first interaction's conversation to unread each time this component
		// starts.
		if(interactions.Length > 0){ interactions[0].conv.hasRead = false; }

		walkTo = new Vector3[4];
		Renderer rend = this.GetComponent<Renderer>();
		Vector3 offset = Vector3.zero;
		// Extents are half the world-space bounds size, so a renderer 2 units wide on x puts
		// points 0 and 1 one unit either side of the position.
		offset.x = rend.bounds.extents.x;
		walkTo[0] = this.transform.position + offset;
		offset.x = -rend.bounds.extents.x;
		walkTo[1] = this.transform.position + offset;
		offset.x = 0.0f;
		offset.z = rend.bounds.extents.z;
		walkTo[2] = this.transform.position + offset;
		offset.z = -rend.bounds.extents.z;
		walkTo[3] = this.transform.position + offset;

		// Snapping runs 0.1 s later via Invoke, after the four points above have been filled.
		this.Invoke("setWalkTo",0.1f);
	}
	
	void Update () {
		
	}

	public void OnPointerEnter(PointerEventData ev){
		if(!GlobalState.canAct) return;

		if(interactions.Length > 0){
			icon.CurrentImage = interactions[currentInteraction].icon;
			icon.ActionText = pName;
			icon.AttachedTo = this.gameObject;
		}
	}

	public void OnPointerDown(PointerEventData ev){ }

	public void OnPointerUp(PointerEventData ev){
		if(!GlobalState.canAct || interactions.Length == 0) return;

		if(GlobalState.reverseMouse){
			if(ev.button == PointerEventData.InputButton.Left){
				currentInteraction++;
				if(currentInteraction >= interactions.Length) currentInteraction = 0;
				icon.CurrentImage = interactions[currentInteraction].icon;
				icon.ActionText = pName;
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
				icon.ActionText = pName;
			}
			else if(ev.button == PointerEventData.InputButton.Left){
				icon.AttachedTo = null;
				PerformInteraction();
			}
		}
	}

	public void OnPointerExit(PointerEventData ev){
		if(!GlobalState.canAct) return;

		if(icon.AttachedTo != null && icon.AttachedTo.Equals(this.gameObject)){
			icon.AttachedTo = null;
		}
	}

	void PerformInteraction(){
		interactWalk();
	}

	private void interactWalk(){
		if(!InteractionManager.Stop()) return;
		int chosen = currentInteraction;

		// Picks the nearest point. Each later candidate wins ties because the tests use <=, so
		// when all four are equally far the target ends as walkTo[3]. A point pushed 1000 units
		// down by setWalkTo loses to any snapped point.
		Vector3 target = walkTo[0];
		float rightDist = Vector3.Distance(agent.transform.position, walkTo[0]);

		float leftDist = Vector3.Distance(agent.transform.position, walkTo[1]);
		if((leftDist <= rightDist) && (leftDist <= Vector3.Distance(agent.transform.position, walkTo[2])) && (leftDist <= Vector3.Distance(agent.transform.position, walkTo[3]))){
			target = walkTo[1];
		}
		
		float frontDist = Vector3.Distance(agent.transform.position, walkTo[2]);
		if((frontDist <= rightDist) && (frontDist <= Vector3.Distance(agent.transform.position, walkTo[1])) && (frontDist <= Vector3.Distance(agent.transform.position, walkTo[3]))){
			target = walkTo[2];
		}

		float backDist = Vector3.Distance(agent.transform.position, walkTo[3]);
		if((backDist <= rightDist) && (backDist <= Vector3.Distance(agent.transform.position, walkTo[1])) && (backDist <= Vector3.Distance(agent.transform.position, walkTo[2]))){
			target = walkTo[3];
		}

		InteractionManager.AddInteraction(delegate{
			// Within 1 unit of the target, the walk step marks itself complete without moving the
			// agent.
			if(Vector3.Distance(target,agent.transform.position) > 1.0f){
				anim.SetBool("isWalking", true);
				agent.SetDestination(target);
			}else{
				InteractionManager.actionComplete = true;
			}
		});

		InteractionManager.AddCheck(delegate{
			if(!agent.pathPending){
				if(agent.remainingDistance <= agent.stoppingDistance){
					if(!agent.hasPath || agent.velocity.sqrMagnitude == 0f){
						InteractionManager.actionComplete = true;
						anim.SetBool("isWalking", false);
					}
				}
			}
		});

		// Aborting the walk stops the agent by sending it to where it already stands.
		InteractionManager.AddAbort(delegate{
			anim.SetBool("isWalking", false);
			agent.SetDestination(agent.transform.position);
		});

		InteractionManager.AddInteraction(delegate{
			GlobalState.isInAction = true;
			if(icon.AttachedTo != null){
				icon.AttachedTo = null;
			}
			anim.SetBool("isWalking", false);
			// hasRead is never set in this code. Whenever it is true for the chosen conversation,
			// alreadyTalked is shown instead.
			if(interactions[chosen].conv.hasRead){
				MessageFunctions.textBox.DisplayConversation(alreadyTalked);
			} else {
				MessageFunctions.textBox.DisplayConversation(interactions[chosen].conv);
			}
		});

		InteractionManager.AddCheck(delegate{
			if(!GlobalState.isInConversation){
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			}
		});
		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});
	}

	/* 
	 * Snaps the approach points onto the nav mesh; points with no nav mesh nearby
	 * are pushed far below so they are never the closest choice.
	 */
	public void setWalkTo(){
		NavMeshHit hit;
		// SamplePosition looks for the nearest nav mesh point within 1 unit of the approach point.
		if(NavMesh.SamplePosition(walkTo[0],out hit, 1.0f, NavMesh.AllAreas)){
			walkTo[0] = hit.position;
		}else{
			walkTo[0].y -= 1000.0f;
		}

		if(NavMesh.SamplePosition(walkTo[1],out hit, 1.0f, NavMesh.AllAreas)){
			walkTo[1] = hit.position;
		}else{
			walkTo[1].y -= 1000.0f;
		}

		if(NavMesh.SamplePosition(walkTo[2],out hit, 1.0f, NavMesh.AllAreas)){
			walkTo[2] = hit.position;
		}else{
			walkTo[2].y -= 1000.0f;
		}

		if(NavMesh.SamplePosition(walkTo[3],out hit, 1.0f, NavMesh.AllAreas)){
			walkTo[3] = hit.position;
		}else{
			walkTo[3].y -= 1000.0f;
		}
	}
}
