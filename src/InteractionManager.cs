/*
 * Runs queued steps one at a time from three parallel static lists: an action, a check polled each
 * later frame until it sets actionComplete, and an abort. Callers add one entry to each list per
 * step so the indexes stay in line. Update starts the head action, then polls its check and pops
 * all three heads once the step is complete. Stop clears the queue and runs only the head abort.
 * Statics outlive scene loads, so Awake empties them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class Interaction {
    public string actionText;
    public Sprite icon;
    public InteractType type;
    public Conversation conv;
}

public class InteractionManager : MonoBehaviour {

    /// <summary>
    /// Entry i of each list belongs to the same step. An unmatched Add leaves later steps paired
    /// with the wrong check or abort.
    /// </summary>
    private static List<System.Action> interactionSequence, interactionCheck, interactionAbort;
    /// <summary>
    /// True from the moment the head action is invoked until its step is popped.
    /// </summary>
    private static bool started;
    public static bool actionComplete;

    void Awake() {
        if (interactionSequence != null)
        {
            interactionSequence.Clear();
        }
        else {
            interactionSequence = new List<Action>();
        }

        if (interactionCheck != null)
        {
            interactionCheck.Clear();
        }
        else {
            interactionCheck = new List<Action>();
        }

        if (interactionAbort != null)
        {
            interactionAbort.Clear();
        }
        else {
            interactionAbort = new List<Action>();
        }

        actionComplete = true;
        started = false;
    }

    // Update is called once per frame
    void Update () {
        PerformSequences();
    }

    void PerformSequences() {
        if (interactionSequence.Count > 0) {
            if (!started) {
                started = true;
                actionComplete = false;
                interactionSequence[0].Invoke();
            } else { // Action has started.

                // An action that sets actionComplete itself, as instant steps do, is popped here
                // the frame after it starts, and its check never runs. These removals assume all
                // three lists hold an entry.
                if (actionComplete) { // Event was completed or aborted before its check ran.
                    started = false;
                    actionComplete = true;
                    interactionSequence.RemoveAt(0);
                    interactionCheck.RemoveAt(0);
                    interactionAbort.RemoveAt(0);
                    
                    return;
                }

                interactionCheck[0].Invoke(); //Check events ok.

                if (actionComplete) { // We were completed.
                    started = false;
                    actionComplete = true;

                    // Guarded because a check may call Stop, which empties the lists before
                    // control returns here.
                    if (interactionSequence.Count > 0) {
                        interactionSequence.RemoveAt(0);
                    }
                    if (interactionCheck.Count > 0) {
                        interactionCheck.RemoveAt(0);
                    }
                    if (interactionAbort.Count > 0) {
                        interactionAbort.RemoveAt(0);
                    }
                }
            }
        }
    }

	//Adding
	//Succeeds if the player is allowed to act.
	public static bool AddInteraction(System.Action a) {
        // Returns false without queuing when GlobalState.canAct is false; the callers shown ignore
        // the result.
        if (GlobalState.canAct)
        {
            interactionSequence.Add(a);
            return true;
        }
        else {
            return false;
        }
    }

    public static bool AddCheck(System.Action a) {
        if (GlobalState.canAct)
        {
            interactionCheck.Add(a);
            return true;
        }
        else {
            return false;
        }
    }

    public static bool AddAbort(System.Action a) {
        if (GlobalState.canAct) {
            interactionAbort.Add(a);
            return true;
        } else {
            return false;
        }
    }

    //These always add.
    public static void AppendInteraction(System.Action a)
    {
        interactionSequence.Add(a);
    }

    public static void AppendCheck(System.Action a)
    {
        interactionCheck.Add(a);
    }

    public static void AppendAbort(System.Action a)
    {
        interactionAbort.Add(a);
    }

    //These always insert at the second position in the list.
    public static void NextInteraction(System.Action a)
    {
        // Insert(1, …) places the step right after the running head. It needs at least one entry,
        // or List.Insert throws ArgumentOutOfRangeException.
        interactionSequence.Insert(1, a);
    }

    public static void NextCheck(System.Action a)
    {
        interactionCheck.Insert(1, a);
    }

    public static void NextAbort(System.Action a)
    {
        interactionAbort.Insert(1, a);
    }

    //Used to force a stop. Sets all actions to complete.
    public static bool Stop() {
        if (GlobalState.canAct)
        {
            interactionSequence.Clear();
            interactionCheck.Clear();

            //Check Abort.
            if (interactionAbort.Count > 0) {
                // The abort runs after the action and check lists are already cleared. Only the
                // head's abort is called, even if that step hasn't started.
                interactionAbort[0].Invoke();
            }
            interactionAbort.Clear();

            // With actionComplete true and started false, the next step queued afterwards starts
            // on the next Update.
            actionComplete = true;
            started = false;

            return true; //Success.
        }
        else {
            return false;
        }
    }

    //Mostly debug use.
    public static void Reset() {
        // Unlike Stop, this ignores canAct and calls no abort.
        interactionSequence.Clear();
        interactionCheck.Clear();
        interactionAbort.Clear();
        actionComplete = true;
        started = false;
    }

}
