/*
 * Handles hover, cycling and clicks on this object and dispatches on the selected interaction's
 * type. Examine walks to the nearest of four approach points and plays a conversation. Search
 * walks there, then turns the player to walkTarget's facing and plays the sit animation. It then
 * holds the player at sitPosition during a conversation, fades out and loads the ClientDay1 scene.
 * Walk, or any other type, only walks. Every stage is queued on InteractionManager as an
 * interaction, a completion check and an abort. The approach points are computed once in Start
 * from the MeshRenderer bounds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SupervisorChairInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {

	public NavMeshAgent agent;
	public InteractIcon icon;
	public Interaction[] interactions;
	int currentInteraction = 0;

	public Transform walkTarget;
	public Transform sitPosition;
	bool isSitting;
	/// <summary>
	/// Rate at which the per-frame turning limit rotateTimer grows during the Search turn step.
	/// </summary>
	public float rotateSpeed;
	float rotateTimer;
	Vector3[] walkTo;

	public GameObject trigger;
	
	void Start(){
		if(agent == null){
			agent = GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshAgent>();
		}

		if(icon == null){
			icon = GameObject.FindGameObjectWithTag("IconRoot").transform.GetChild(0).GetComponent<InteractIcon>();
		}

		// Index 0 is +x, 1 is -x, 2 is +z and 3 is -z, offset from the position by half the mesh
		// bounds size.
		walkTo = new Vector3[4];
		MeshRenderer rend = this.GetComponent<MeshRenderer>();
		Vector3 offset = Vector3.zero;
		offset.x = rend.bounds.extents.x;
		walkTo[0] = this.transform.position + offset;
		offset.x = -rend.bounds.extents.x;
		walkTo[1] = this.transform.position + offset;
		offset.x = 0.0f;
		offset.z = rend.bounds.extents.z;
		walkTo[2] = this.transform.position + offset;
		offset.z = -rend.bounds.extents.z;
		walkTo[3] = this.transform.position + offset;

	}
	
	void Update () {
		
	}

	public void OnPointerEnter(PointerEventData ev){
		if(!GlobalState.canAct) return;

		if(interactions.Length > 0){
			icon.CurrentImage = interactions[currentInteraction].icon;
			// The hover text joins the action text and this GameObject's name with a space.
			icon.ActionText = interactions[currentInteraction].actionText + " " + this.gameObject.name;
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
				icon.ActionText = interactions[currentInteraction].actionText + " " + this.gameObject.name;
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
				icon.ActionText = interactions[currentInteraction].actionText + " " + this.gameObject.name;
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
		switch(interactions[currentInteraction].type){
			case InteractType.Examine: interactInspect(); break;
			case InteractType.Search: interactSearch(); break;
			case InteractType.Walk: interactWalk(); break;
			default: interactWalk(); break;
		}
	}

	private void interactInspect(){
		if(!InteractionManager.Stop()) return;
		int chosen = currentInteraction;

		// The walk steps are queued first, so the conversation step is added after arrival.
		interactWalk();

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
				GlobalState.isInAction = false;
			}
		});

		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});
	}

	private void interactSearch(){
		
		// Captured before the queue is built, so the sitting step plays the conversation that was
		// selected at click time.
		int chosen = currentInteraction;
		interactWalk();
		
		InteractionManager.AddInteraction(delegate{
			GlobalState.isInAction = true;
			if(icon.AttachedTo != null){
				icon.AttachedTo = null;
			}

			// The timer restarts at zero for each search, so this first RotateTowards call turns
			// by 0 degrees.
			rotateTimer = 0.0f;
			agent.transform.rotation = Quaternion.RotateTowards(agent.transform.rotation,walkTarget.rotation,rotateTimer);
		});

		InteractionManager.AddCheck(delegate{
			// The turn limit grows every frame, so turning speeds up. With rotateSpeed 90 and 0.02
			// s frames, the limits are 1.8, 3.6, 5.4 degrees and so on. The step ends when the dot
			// product of the forward vectors exceeds 0.99, which is within about 8 degrees of
			// walkTarget's facing.
			rotateTimer += Time.deltaTime * rotateSpeed;
			agent.transform.rotation = Quaternion.RotateTowards(agent.transform.rotation,walkTarget.rotation,rotateTimer);
			if(Vector3.Dot(agent.transform.forward,walkTarget.forward) > 0.99f){
				InteractionManager.actionComplete = true;
			}
		});

		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});

		InteractionManager.AddInteraction(delegate{
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking",false);
			agent.gameObject.GetComponent<Animator>().SetBool("standToSit",true);
		});

		InteractionManager.AddCheck(delegate{
			// normalizedTime above 1 means the current state on layer 0 has played through at
			// least once.
			if(agent.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f){
				InteractionManager.actionComplete = true;
			}
		});
		
		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});

		InteractionManager.AddInteraction(delegate{
			agent.gameObject.GetComponent<Animator>().SetBool("isSitting",true);
			// The agent is disabled before the transform is moved, so the position is set directly
			// to sitPosition. The check below re-applies that position every frame until the
			// conversation closes.
			agent.enabled = false;
			agent.transform.position = sitPosition.position;

			// SendMessage calls any ManualSwitch method on the trigger object's components,
			// passing 1.
			trigger.SendMessage("ManualSwitch", 1);

			MessageFunctions.textBox.DisplayConversation(interactions[chosen].conv);
		});

		InteractionManager.AddCheck(delegate{
			agent.transform.position = sitPosition.position;
			if(!GlobalState.isInConversation){
				InteractionManager.actionComplete = true;
			}
		});
		
		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});

		InteractionManager.AddInteraction(delegate{
			// Fades out and holds the sequence until FadeInOut.fadeComplete is true.
			FadeInOut.FadeOut(false);
		});

		InteractionManager.AddCheck(delegate{
			if(FadeInOut.fadeComplete){
				InteractionManager.actionComplete = true;
			}
		});
		
		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});

		InteractionManager.AddInteraction(delegate{
			// This last step completes itself inside the interaction, so its check is empty.
			// isInAction is cleared and isPaused set when the scene load is requested.
			SceneManager.LoadScene("ClientDay1",LoadSceneMode.Single);
			InteractionManager.actionComplete = true;
			GlobalState.isInAction = false;
			GlobalState.isPaused = true;
		});

		InteractionManager.AddCheck(delegate{ });
		
		InteractionManager.AddAbort(delegate{
			Debug.LogError("Abort called on blocking sequence.");
		});
	}

	/// <summary>
	/// Uses the same nearest-point choice as PersonInteraction: ties go to the later point, so
	/// equal distances pick walkTo[3].
	/// </summary>
	private void interactWalk(){
		if(!InteractionManager.Stop()) return;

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

		// This walk always sets a destination, even when the agent already stands at the target.
		InteractionManager.AddInteraction(delegate{
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", true);
			agent.SetDestination(target);
		});

		InteractionManager.AddCheck(delegate{
			if(!agent.pathPending){
				if(agent.remainingDistance <= agent.stoppingDistance){
					if(!agent.hasPath || agent.velocity.sqrMagnitude == 0f){
						InteractionManager.actionComplete = true;
						agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);
					}
				}
			}
		});

		// Aborting the walk stops the agent by sending it to its current position and clears the
		// walking animation flag.
		InteractionManager.AddAbort(delegate{
			agent.gameObject.GetComponent<Animator>().SetBool("isWalking", false);
			agent.SetDestination(agent.transform.position);
		});
	}
}
