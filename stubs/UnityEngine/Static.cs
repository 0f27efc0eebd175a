/*
 * Stands in for the Unity engine: input, time, the screen and the console. Input lasts one frame:
 * the Host sets it before a frame and clears it after.
 */
using System;

namespace UnityEngine {

	public static class Input {

		internal static bool[] down = new bool[3];
		internal static bool[] up = new bool[3];
		internal static bool clickUp;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown (int button) {
			return down [button];
		}

		public static bool GetMouseButtonUp (int button) {
			return up [button];
		}

		public static bool GetButtonUp (string buttonName) {
			return buttonName == "Click" && clickUp;
		}

		internal static void Clear () {
			Array.Clear (down);
			Array.Clear (up);
			clickUp = false;
		}
	}

	public static class Time {

		internal static float now;

		public static float deltaTime { get; internal set; }
	}

	public static class Screen {

		public static int width {
			get {
				return 800;
			}
		}
	}

	public static class Debug {

		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("Error: " + message);
		}
	}
}
