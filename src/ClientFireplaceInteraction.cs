/*
 * Lets the player click an object, walk to the nearest of four points around it, and then play a
 * queued chain of conversation and cleaning steps. Start finds the player agent, the shared icon,
 * the room and the animator, and computes the four points; setWalkTo snaps them onto the navmesh a
 * moment later. Pointer handlers show the icon, cycle the selected interaction or trigger
 * interactWalk. interactWalk fills InteractionManager with matching action, check and abort
 * entries, which the manager runs one step at a time as each completes. GlobalState flags gate
 * input and mark when an action is underway.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClientFireplaceInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {

	public NavMeshAgent agent;

	public InteractIcon icon;

	public Interaction[] interactions;

	/// <summary>
	/// Index into interactions of the selection shown on the icon. One mouse button cycles it, and
	/// it wraps to 0 past the end.
	/// </summary>
	private int currentInteraction;

	/// <summary>
	/// Four approach points around the object. Start fills them in, and setWalkTo then moves them
	/// onto the navmesh.
	/// </summary>
	private Vector3[] walkTo;

	private RoomCheck room;

	private Animator anim;

	public Conversation fireplaceWait;

	// Use this for initialization
	void Start () {
		if (agent == null) {
			agent = GameObject.FindGameObjectWithTag ("Player").GetComponent<NavMeshAgent> ();
		}

		if (icon == null) {
			icon = GameObject.FindGameObjectWithTag ("IconRoot").transform.GetChild (0).GetComponent<InteractIcon>();
		}

		if (room == null) {
			// Needs at least two parent levels, because the RoomCheck is read from the
			// grandparent. It may be null, and the final cleaning check allows for that.
			room = transform.parent.parent.GetComponent<RoomCheck> ();
		}

		if (anim == null) {
			anim = agent.gameObject.GetComponent<Animator> ();
		}

		// Bounds extents are half the box size, so each point sits on an edge of the bounds.
		// Example: with extents (1, y, 0.5) around position (10, 0, 5), the points are (11, 0, 5),
		// (9, 0, 5), (10, 0, 5.5) and (10, 0, 4.5).
		walkTo = new Vector3[4];
		Renderer r = GetComponent<Renderer> ();
		Vector3 wtPos = Vector3.zero;
		wtPos.x = r.bounds.extents.x;
		walkTo[0] = transform.position + wtPos;

		wtPos.x = -r.bounds.extents.x;
		walkTo[1] = transform.position + wtPos;

		// x is reset so the two z points lie on the object's centre line rather than at a corner.
		wtPos.x = 0f;
		wtPos.z = r.bounds.extents.z;
		walkTo[2] = transform.position + wtPos;

		wtPos.z = -r.bounds.extents.z;
		walkTo[3] = transform.position + wtPos;

		// Snapping runs a tenth of a second later through Invoke. Until then, interactWalk would
		// use the unsnapped points.
		Invoke ("setWalkTo", 0.1f);
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// OnMouseOver fires every frame the cursor is over the collider, so it keeps re-showing the
	/// icon with the current selection, just as OnPointerEnter does.
	/// </summary>
	public void OnMouseOver() {
		if (!GlobalState.canAct) {
			return; //Exit out.
		}

		// With an empty interactions array this is skipped, so the index is never read. The action
		// text is the object's name, not the interaction's own text.
		if (interactions.Length > 0) {
			//Set image off first object.
			icon.CurrentImage = interactions [currentInteraction].icon;
			icon.ActionText = gameObject.name;
			icon.AttachedTo = gameObject;
		}
	}

	public void OnPointerEnter(PointerEventData ev) {
		if (!GlobalState.canAct) {
			return; //Exit out.
		}

		if (interactions.Length > 0) {
			//Set image off first object.
			icon.CurrentImage = interactions [currentInteraction].icon;
			icon.ActionText = gameObject.name;
			icon.AttachedTo = gameObject;
		}
	}

	public void OnPointerDown(PointerEventData ev) {
	}

	public void OnPointerUp(PointerEventData ev) {

		if (!GlobalState.canAct) {
			return; //Exit out.
		}

		// reverseMouse swaps which button cycles the selection and which one uses it.
		if (GlobalState.reverseMouse) {
			
			//Reverse Left/Right Click. Left Click Gives Us Cursor. Right Click Use.
			if (ev.button == PointerEventData.InputButton.Left && interactions.Length > 0) {
				// Cycling wraps around: with three interactions the index goes 0, 1, 2, 0.
				currentInteraction++;
				if (currentInteraction >= interactions.Length) {
					currentInteraction = 0;
				}
				icon.CurrentImage = interactions [currentInteraction].icon;
				icon.ActionText = gameObject.name;
			} else if (ev.button == PointerEventData.InputButton.Right) {
				// Detaching hides the icon before the walk is queued.
				icon.AttachedTo = null;
				PerformInteraction ();
			}

		} else {
		
			//Left Click Use. Right Click Cursor.
			if (ev.button == PointerEventData.InputButton.Right && interactions.Length > 0) {
				currentInteraction++;
				if (currentInteraction >= interactions.Length) {
					currentInteraction = 0;
				}
				icon.CurrentImage = interactions [currentInteraction].icon;
				icon.ActionText = gameObject.name;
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

		// The icon is detached only when it is attached to this object, so leaving here doesn't
		// hide an icon another object has claimed.
		if (icon.AttachedTo != null && icon.AttachedTo.Equals(gameObject)) {
			icon.AttachedTo = null;
		}
	}

	//Performs the current interaction.
	private void PerformInteraction() {
		// Every interaction runs the same walk-then-talk sequence; the interaction's type is not
		// consulted.
		interactWalk ();
	}

	//MOVE: Interaction Sequences.
	private void interactWalk() {
		// Stop aborts and clears whatever is already queued. When GlobalState.canAct is false it
		// returns false, and nothing is queued.
		if (!InteractionManager.Stop ()) {
			return; //Exit out.
		}
		// Copied now so that cycling currentInteraction during the walk doesn't change which
		// conversation is shown.
		int chosen = currentInteraction;

		//Determine which is the closest. 
		Vector3 target = walkTo[0];
		float dist0 = Vector3.Distance (agent.transform.position, walkTo [0]);
		float dist1 = Vector3.Distance (agent.transform.position, walkTo [1]);
		float dist2 = Vector3.Distance (agent.transform.position, walkTo [2]);
		float dist3 = Vector3.Distance (agent.transform.position, walkTo [3]);

		// On ties each later test overrides the earlier ones, so equal minima pick the highest
		// index. Example: with dist0 = dist2 = 3 and the others 5, target ends as walkTo[2].
		// Points lowered 1000 units by setWalkTo rank far behind points that snapped.
		if (dist0 <= dist1 && dist0 <= dist2 && dist0 <= dist3) {
			target = walkTo [0];
		}
		if (dist1 <= dist0 && dist1 <= dist2 && dist1 <= dist3) {
			target = walkTo [1];
		}
		if (dist2 <= dist0 && dist2 <= dist1 && dist2 <= dist3) {
			target = walkTo [2];
		}
		if (dist3 <= dist0 && dist3 <= dist1 && dist3 <= dist2) {
			target = walkTo [3];
		}

		// Within 1 unit, the action marks itself complete. The manager then pops it on the next
		// frame without ever running its check.
		InteractionManager.AddInteraction (() => {
			if (Vector3.Distance (target, agent.transform.position) > 1f) {
				anim.SetBool ("isWalking", true);
				agent.SetDestination (target);
			} else {
				InteractionManager.actionComplete = true;
			}
		});

		// Arrival needs a computed path, a remaining distance within stoppingDistance, and either
		// no path or zero velocity.
		InteractionManager.AddCheck (() => {
			if (!agent.pathPending)
			{
				if (agent.remainingDistance <= agent.stoppingDistance)
				{
					if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
					{
						InteractionManager.actionComplete = true;
						anim.SetBool ("isWalking", false);
					}
				}
			}
		});

		// Stops the agent by setting its destination to its own position. InteractionManager.Stop
		// runs this when the walk is the head entry.
		InteractionManager.AddAbort (() => {
			//Cancelling.
			anim.SetBool ("isWalking", false);
			agent.SetDestination (agent.transform.position);
		});

		//Either note not enough has been done or skip it.
		if(GlobalState.cleanedFurniture >= GlobalState.minimumFurniture) {

			InteractionManager.AddInteraction (() => {
				// isInAction stays true across the following steps until a later step clears it.
				GlobalState.isInAction = true;
				if(icon.AttachedTo != null) {
					icon.AttachedTo = null;
				}

				anim.SetBool ("isWalking", false);
				// Uses chosen rather than currentInteraction.
				MessageFunctions.textBox.DisplayConversation (interactions [chosen].conv);
			});

			InteractionManager.AddCheck (() => {
				if (!GlobalState.isInConversation) {
					InteractionManager.actionComplete = true;
				}
			});

			InteractionManager.AddAbort (() => {
				Debug.LogError ("Abort called on blocking sequence.");
			});

			// isDirty, hasDirt and hasClue are each tested now, at queue time. Each one that is
			// true adds a cleaning animation step followed by a conversation step, in that order.
			DirtyFurniture dirty = GetComponent<DirtyFurniture> ();
			if (dirty != null) {

				if (dirty.isDirty) {

					InteractionManager.AddInteraction (() => {
						anim.SetBool ("isCleaning", true);
					});

					InteractionManager.AddCheck (() => {
						// The animation counts as finished once layer 0 is out of transition, in a
						// non-looping state, and normalizedTime passes 1.0, meaning one full play.
						if (!anim.IsInTransition (0) && !anim.GetCurrentAnimatorStateInfo (0).loop) {
							if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f) {
								InteractionManager.actionComplete = true;
							}
						}
					});

					InteractionManager.AddAbort (() => {
						Debug.LogError ("Abort called on blocking sequence.");
					});

					InteractionManager.AddInteraction (() => {
						// Clean runs when this step starts, not when it is queued, and its
						// returned conversation is shown.
						MessageFunctions.textBox.DisplayConversation (dirty.Clean ());
					});

					InteractionManager.AddCheck (() => {
						if (!GlobalState.isInConversation) {
							InteractionManager.actionComplete = true;
						}
					});

					InteractionManager.AddAbort (() => {
						Debug.LogError ("Abort called on blocking sequence.");
					});
				}

				if (dirty.hasDirt) {

					InteractionManager.AddInteraction (() => {
						anim.SetBool ("isCleaning", true);
					});

					InteractionManager.AddCheck (() => {
						if (!anim.IsInTransition (0) && !anim.GetCurrentAnimatorStateInfo (0).loop) {
							if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f) {
								InteractionManager.actionComplete = true;
							}
						}
					});

					InteractionManager.AddAbort (() => {
						Debug.LogError ("Abort called on blocking sequence.");
					});

					InteractionManager.AddInteraction (() => {
						MessageFunctions.textBox.DisplayConversation (dirty.GetDirtConversation ());
					});

					InteractionManager.AddCheck (() => {
						if (!GlobalState.isInConversation) {

							// GetDirt is called only when the last chosen option in the
							// conversation is 0.
							if (MessageFunctions.textBox.lastOption == 0) {
								dirty.GetDirt ();
							}

							InteractionManager.actionComplete = true;
						}
					});

					InteractionManager.AddAbort (() => {
						Debug.LogError ("Abort called on blocking sequence.");
					});
				}

				if (dirty.hasClue) {

					InteractionManager.AddInteraction (() => {
						anim.SetBool ("isCleaning", true);
					});

					InteractionManager.AddCheck (() => {
						if (!anim.IsInTransition (0) && !anim.GetCurrentAnimatorStateInfo (0).loop) {
							if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f) {
								InteractionManager.actionComplete = true;
							}
						}
					});

					InteractionManager.AddAbort (() => {
						Debug.LogError ("Abort called on blocking sequence.");
					});

					InteractionManager.AddInteraction (() => {
						MessageFunctions.textBox.DisplayConversation (dirty.GetClueConversation ());
					});

					InteractionManager.AddCheck (() => {
						if (!GlobalState.isInConversation) {

							// GetClue is called only when the last chosen option is 0, as with the
							// dirt step.
							if (MessageFunctions.textBox.lastOption == 0) {
								dirty.GetClue ();
							}

							InteractionManager.actionComplete = true;
						}
					});

					InteractionManager.AddAbort (() => {
						Debug.LogError ("Abort called on blocking sequence.");
					});
				}


				// isCleaning is true only if one of the cleaning steps above ran. Otherwise this
				// step finishes at once and clears isInAction, and its check is skipped.
				InteractionManager.AddInteraction (() => {
					if (!anim.GetBool ("isCleaning")) {
						InteractionManager.actionComplete = true;
						GlobalState.isInAction = false;
					} else {
						anim.SetBool ("isCleaning", false);
					}
				});

				InteractionManager.AddCheck (() => {
					// Waits for the state playing after isCleaning is cleared to pass one full
					// play. When room.CleanCheck returns true, the step completes without clearing
					// isInAction.
					if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f) {
						if (room == null || !room.CleanCheck ()) {
							InteractionManager.actionComplete = true;
							GlobalState.isInAction = false;
						} else {
							InteractionManager.actionComplete = true;
						}
					}
				});

				InteractionManager.AddAbort (() => {
					Debug.LogError ("Abort called on blocking sequence.");
				});

			} else { //Cannot be cleaned.
				// Without a DirtyFurniture component, the step completes inside its own action, so
				// the empty check below never runs.
				InteractionManager.AddInteraction (() => {
					InteractionManager.actionComplete = true;
					GlobalState.isInAction = false;
				});

				InteractionManager.AddCheck (() => {
				
				});

				InteractionManager.AddAbort (() => {
					Debug.LogError ("Abort called on blocking sequence.");
				});

			}
		} else { //Not enough cleaned. Lock out.
			
			// Too little furniture cleaned: only fireplaceWait is shown, and isInAction is cleared
			// when that conversation closes.
			InteractionManager.AddInteraction (() => {
				GlobalState.isInAction = true;
				if(icon.AttachedTo != null) {
					icon.AttachedTo = null;
				}

				anim.SetBool ("isWalking", false);
				MessageFunctions.textBox.DisplayConversation (fireplaceWait);
			});

			InteractionManager.AddCheck (() => {
				if (!GlobalState.isInConversation) {
					InteractionManager.actionComplete = true;
					GlobalState.isInAction = false;
				}
			});

			InteractionManager.AddAbort (() => {
				Debug.LogError ("Abort called on blocking sequence.");
			});

		}
	}

	/// <summary>
	/// For each point, NavMesh.SamplePosition looks for the nearest navmesh position within 2
	/// units. A hit replaces the point; a miss lowers it by 1000 so interactWalk's nearest-point
	/// search ranks it last.
	/// </summary>
	public void setWalkTo() {
		//Snap the position to the mesh. Move it down if you can't. (Offmesh) 
		NavMeshHit hit;
		if (NavMesh.SamplePosition (walkTo [0], out hit, 2, NavMesh.AllAreas)) {
			walkTo [0] = hit.position;
		} else {
			walkTo [0].y -= 1000f; //Offmesh.
		}

		if (NavMesh.SamplePosition (walkTo [1], out hit, 2, NavMesh.AllAreas)) {
			walkTo [1] = hit.position;
		} else {
			walkTo [1].y -= 1000f; //Offmesh.
		}

		if (NavMesh.SamplePosition (walkTo [2], out hit, 2, NavMesh.AllAreas)) {
			walkTo [2] = hit.position;
		} else {
			walkTo [2].y -= 1000f; //Offmesh.
		}

		if (NavMesh.SamplePosition (walkTo [3], out hit, 2, NavMesh.AllAreas)) {
			walkTo [3] = hit.position;
		} else {
			walkTo [3].y -= 1000f; //Offmesh.
		}

		Debug.Log (walkTo [0]);
		Debug.Log (walkTo [1]);
		Debug.Log (walkTo [2]);
		Debug.Log (walkTo [3]);
	}
}
