/*
 * Makes a piece of furniture clickable: hovering shows its current interaction icon with the
 * object's name, and triggering walks the player to the nearest of four points around it and shows
 * the chosen conversation. When a DirtyFurniture component reports isDirty, the sequence also
 * plays the cleaning animation around the conversation returned by Clean and then asks the
 * grandparent's RoomCheck through CleanCheck. Start derives the four points from the renderer
 * bounds, setWalkTo snaps them onto the NavMesh a tenth of a second later, and interactWalk picks
 * among them at click time. Steps are queued with InteractionManager as action, completion check
 * and abort triples.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FurnitureInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
	
	public UnityEngine.NavMeshAgent agent;
	public InteractIcon icon;
	public Interaction[] interactions;
	
	private int currentInteraction;
	/// <summary>
	/// Four candidate ground points at the +x, -x, +z and -z bounds extents from the object's
	/// position, at y 0 until setWalkTo adjusts them.
	/// </summary>
	private Vector3 [] walkTo;

	/// <summary>
	/// RoomCheck on the grandparent transform; it stays null for the object named Kat, and a null
	/// room skips the final CleanCheck.
	/// </summary>
	private RoomCheck room;

	private Animator anim;

	/// <summary>
	/// When true the player walks to the object's own position instead of the nearest edge point.
	/// </summary>
	public bool walkCenter;
	
	// Use this for initialization
	void Start () {
		if(agent == null) {
			agent = GameObject.FindGameObjectWithTag("Player").GetComponent<UnityEngine.NavMeshAgent>();
		}
		
		if(icon == null) {
			icon = GameObject.FindGameObjectWithTag("IconRoot").transform.GetChild(0).GetComponent<InteractIcon>();
		}

		if(gameObject.name != "Kat" && room == null) {
			room = transform.parent.parent.GetComponent<RoomCheck>();
		}

		if(anim == null) {
			// Animator on the agent, driving the isWalking and isCleaning flags.
			anim = agent.gameObject.GetComponent<Animator>();
		}

		// calculate the four walk-to points
		walkTo = new Vector3 [4];
		Renderer rend = GetComponent<Renderer>();
		Vector3 diff = Vector3.zero;

		// Example: an object at (2,0.5,3) with extents (1,0.5,0.5) gives (3,0,3), (1,0,3),
		// (2,0,3.5) and (2,0,2.5); diff.x is reset to 0 before the z points.
		diff.x = rend.bounds.extents.x;
		walkTo[0] = transform.position + diff;
		walkTo[0].y = 0;

		diff.x = -rend.bounds.extents.x;
		walkTo[1] = transform.position + diff;
		walkTo[1].y = 0;

		diff.x = 0;
		diff.z = rend.bounds.extents.z;
		walkTo[2] = transform.position + diff;
		walkTo[2].y = 0;

		diff.z = -rend.bounds.extents.z;
		walkTo[3] = transform.position + diff;
		walkTo[3].y = 0;

		// setWalkTo runs 0.1 s after Start and replaces these raw points with NavMesh positions; a
		// click before then uses the unsnapped ones.
		Invoke("setWalkTo", 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Does the same as OnPointerEnter, but Unity calls it every frame the mouse is over the
	/// object's collider, so the icon is reclaimed for as long as the mouse stays over it.
	/// </summary>
	public void OnMouseOver() {
	    if(!GlobalState.canAct) {
	    	return;
	    }

	    if(interactions.Length > 0) {
			icon.CurrentImage = interactions[currentInteraction].icon;
			// The icon shows the object's name, not the interaction's actionText.
			icon.ActionText = gameObject.name;
			icon.AttachedTo = gameObject;
		}
	}

	public void OnPointerEnter(PointerEventData ev)
	{
	    if(!GlobalState.canAct) {
	    	return;
	    }

	    if(interactions.Length > 0) {
			icon.CurrentImage = interactions[currentInteraction].icon;
			icon.ActionText = gameObject.name;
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

	    // reverseMouse swaps which button cycles and which performs. Cycling wraps, e.g. with 3
	    // entries index 2 becomes 3 and resets to 0.
	    if(GlobalState.reverseMouse) {
	    	if(ev.button == PointerEventData.InputButton.Left) {
				currentInteraction++;
				if(currentInteraction >= interactions.Length) {
					currentInteraction = 0;
				}
			
				icon.CurrentImage = interactions[currentInteraction].icon;
				icon.ActionText = gameObject.name;
			} 
			else if(ev.button == PointerEventData.InputButton.Right) {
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
				icon.ActionText = gameObject.name;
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

	   	// Clear the icon only if this object owns it, so an icon claimed by another object
	   	// survives leaving this one.
	   	if(icon.AttachedTo != null && icon.AttachedTo.Equals(gameObject))
		{
			icon.AttachedTo = null;
		}
	}
	
	void PerformInteraction()
	{
		interactWalk();
	}

	void interactWalk()
	{
		//===Setup interaction stack for later===
		if (!InteractionManager.Stop()) {
			return;
		}
		int chosen = currentInteraction;

		// Picks the nearest point by straight-line distance; ties go to the higher index because
		// later ifs overwrite, e.g. dist1 = dist2 = 2 with the others larger picks walkTo[1]. A
		// point that setWalkTo lowered by 1000 is about 1000 away, so it loses to any snapped
		// point.
		Vector3 target = walkTo[0];
		if(walkCenter) {
			target = transform.position;
		}
		else {
			float dist1 = Vector3.Distance(agent.transform.position, walkTo[0]);
			float dist2 = Vector3.Distance(agent.transform.position, walkTo[1]);
			float dist3 = Vector3.Distance(agent.transform.position, walkTo[2]);
			float dist4 = Vector3.Distance(agent.transform.position, walkTo[3]);

			if(dist1 <= dist2 && dist1 <= dist3 && dist1 <= dist4) {
				target = walkTo[0];
			}
			if(dist2 <= dist1 && dist2 <= dist3 && dist2 <= dist4) {
				target = walkTo[1];
			}
			if(dist3 <= dist1 && dist3 <= dist2 && dist3 <= dist4) {
				target = walkTo[2];
			}
			if(dist4 <= dist1 && dist4 <= dist2 && dist4 <= dist3) {
				target = walkTo[3];
			}
		}
		InteractionManager.AddInteraction(() => {
			// Within 1 unit of the target the walk is skipped and the step is marked complete
			// right away.
			if(Vector3.Distance(target, agent.transform.position) > 1.0f) {
				anim.SetBool("isWalking", true);
				agent.SetDestination(target);
			}
			else {
				InteractionManager.actionComplete = true;
			}
		});
		
		InteractionManager.AddCheck(() => {
			if (!agent.pathPending) {
				if (agent.remainingDistance <= agent.stoppingDistance) {
					if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f) {
						//action complete
						InteractionManager.actionComplete = true;
						anim.SetBool("isWalking", false);
					}
				}
			}
		});
		
		InteractionManager.AddAbort(() => {
			anim.SetBool("isWalking", false);
			agent.SetDestination(agent.transform.position);
		});
		
		InteractionManager.AddInteraction(() => {
			GlobalState.isInAction = true;

			if(icon.AttachedTo != null)
			{
				icon.AttachedTo = null;
				
			}

			anim.SetBool("isWalking", false);
			// chosen was copied at click time, so cycling during the walk does not change which
			// conversation appears.
			MessageFunctions.textBox.DisplayConversation(interactions[chosen].conv);
		});
		
		InteractionManager.AddCheck(() => {
			if(!GlobalState.isInConversation) {
				//action complete
				InteractionManager.actionComplete = true;
			}
		});
		
		InteractionManager.AddAbort(() => {
			Debug.LogError("Abort called on blocking sequence.");
		});

		// Dirtiness is read now, when the sequence is queued, not when the cleaning steps run.
		DirtyFurniture dirty = GetComponent<DirtyFurniture>();
		if(dirty != null && dirty.isDirty) {
			InteractionManager.AddInteraction(() => {
				anim.SetBool("isCleaning", true);
			});

			InteractionManager.AddCheck(() => {
				// Waits until layer 0 is out of transition, in a non-looping state that has played
				// past its end (normalizedTime > 1).
				if(!anim.IsInTransition(0)) {
					if(!anim.GetCurrentAnimatorStateInfo(0).loop) {
						if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) {
							InteractionManager.actionComplete = true;
						}
					}
				}
			});

			InteractionManager.AddAbort(() => {
				Debug.LogError("Abort called on blocking sequence.");
			});

			InteractionManager.AddInteraction(() => {
				// Clean is called when this step runs, and the conversation it returns is
				// displayed.
				MessageFunctions.textBox.DisplayConversation(dirty.Clean());
			});

			InteractionManager.AddCheck(() => {
				if(!GlobalState.isInConversation) {
					//action complete
					InteractionManager.actionComplete = true;
				}
			});
			
			InteractionManager.AddAbort(() => {
				Debug.LogError("Abort called on blocking sequence.");
			});

			InteractionManager.AddInteraction(() => {
				anim.SetBool("isCleaning", false);
			});
			
			InteractionManager.AddCheck(() => {
				// check to be sure the animation has actually finished
				if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) {
					// Both branches complete the step; isInAction is cleared only when there is no
					// room or CleanCheck returns false.
					if(room == null || !room.CleanCheck()) {
						//action complete
						InteractionManager.actionComplete = true;
						GlobalState.isInAction = false;
					}
					else {
						InteractionManager.actionComplete = true;
					}
				}
			});
			
			InteractionManager.AddAbort(() => {
				Debug.LogError("Abort called on blocking sequence.");
			});
		}
		else {
			// exit interaction if not possible
			InteractionManager.AddInteraction(() => {
				// Without cleaning, this step ends the sequence at once and clears isInAction, so
				// the empty check below has nothing to wait for.
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			});
			
			InteractionManager.AddCheck(() => {
			});
			
			InteractionManager.AddAbort(() => {
				Debug.LogError("Abort called on blocking sequence.");
			});
		}
	}

	public void setWalkTo()
	{
		NavMeshHit navHit;

		// Each point moves to the nearest NavMesh position within 1 unit; a point with none is
		// pushed 1000 down so it loses the nearest-point choice in interactWalk.
		if (NavMesh.SamplePosition (walkTo [0], out navHit, 1.0f, NavMesh.AllAreas)) {
			walkTo [0] = navHit.position;
		}
		else {
			walkTo[0].y -= 1000;
		}

		if (NavMesh.SamplePosition (walkTo [1], out navHit, 1.0f, NavMesh.AllAreas)) {
			walkTo [1] = navHit.position;
		}
		else {
			walkTo[1].y -= 1000;
		}

		if (NavMesh.SamplePosition (walkTo [2], out navHit, 1.0f, NavMesh.AllAreas)) {
			walkTo [2] = navHit.position;
		}
		else {
			walkTo[2].y -= 1000;
		}

		if (NavMesh.SamplePosition (walkTo [3], out navHit, 1.0f, NavMesh.AllAreas)) {
			walkTo [3] = navHit.position;
		}
		else {
			walkTo[3].y -= 1000;
		}
	}
}
