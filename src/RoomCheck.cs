/*
 * Sits on a room, two levels above its furniture. The first time every piece of dirty furniture
 * in the room is clean, CleanCheck queues the conversation that says so, whose end releases the
 * player.
 */
using UnityEngine;

public class RoomCheck : MonoBehaviour {

	public Conversation roomClean;

	bool isClean;

	public bool CleanCheck () {
		if (isClean) {
			return false;
		}
		for (int i = 0; i < transform.childCount; i++) {
			Transform group = transform.GetChild (i);
			for (int j = 0; j < group.childCount; j++) {
				DirtyFurniture dirty = group.GetChild (j).GetComponent<DirtyFurniture> ();
				if (dirty != null && dirty.isDirty) {
					return false;
				}
			}
		}
		isClean = true;

		InteractionManager.AppendInteraction (() => {
			MessageFunctions.textBox.DisplayConversation (roomClean);
		});
		InteractionManager.AppendCheck (() => {
			if (!GlobalState.isInConversation) {
				InteractionManager.actionComplete = true;
				GlobalState.isInAction = false;
			}
		});
		InteractionManager.AppendAbort (() => {
			Debug.LogError ("Abort called on blocking sequence.");
		});
		return true;
	}
}
