/*
 * Marks a piece of furniture as dirty and holds what it may hide: dirt to take, which the evening
 * talk of day one asks about, and a clue. Each comes with the conversation that tells of it.
 */
using UnityEngine;

public class DirtyFurniture : MonoBehaviour {

	public bool isDirty;
	public Conversation cleanConv;

	public bool hasDirt;
	public Conversation dirtConv;

	public bool hasClue;
	public Conversation clueConv;

	public Conversation Clean () {
		isDirty = false;
		GlobalState.cleanedFurniture++;
		return cleanConv;
	}

	public Conversation GetDirtConversation () {
		return dirtConv;
	}

	public void GetDirt () {
		hasDirt = false;
		GlobalState.foundDirt = true;
	}

	public Conversation GetClueConversation () {
		return clueConv;
	}

	public void GetClue () {
		hasClue = false;
	}
}
