/*
 * Declares the interaction kinds and a static slot for the scene load manager.
 */
using UnityEngine;

public enum InteractType { Conversation, Message, Examine, Clean, Search, Walk}

public static class SceneHelper {

	public static SceneLoadManager sceneLoad;
}
