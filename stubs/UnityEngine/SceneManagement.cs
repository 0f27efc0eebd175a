/*
 * Stands in for the Unity engine: scene loading. A load takes effect at the end of the frame.
 */
namespace UnityEngine.SceneManagement {

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {

		public static void LoadScene (string sceneName) {
			Host.pendingScene = sceneName;
		}

		public static void LoadScene (string sceneName, LoadSceneMode mode) {
			LoadScene (sceneName);
		}
	}
}
