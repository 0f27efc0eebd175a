/*
 * Stands in for the Unity engine's player loop and event system, for the program that hosts the
 * scripts (the example, a test). The host builds a scene in code, then runs frames: Awake once
 * when a script's object is first active, Start before its first Update, Update on enabled scripts
 * of active objects, the agents' walking, due Invoke calls, the frame's Destroy calls and a
 * pending scene load, which builds the next scene with the builder the host gave for its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine {

	public static class Host {

		internal class Invocation {
			internal MonoBehaviour target;
			internal string method;
			internal float time;

			internal Invocation (MonoBehaviour target, string method, float time) {
				this.target = target;
				this.method = method;
				this.time = time;
			}
		}

		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<GameObject> destroyed = new List<GameObject> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static string pendingScene;

		/// <summary>
		/// Builds each scene by name, as its scene file would hold it.
		/// </summary>
		public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action> ();

		public static string loadedScene { get; private set; }

		/// <summary>
		/// Empties the scene, the input and the builders, ready for a scene built in code.
		/// </summary>
		public static void Reset (string sceneName) {
			sceneBuilders.Clear ();
			Load (sceneName);
			Input.Clear ();
		}

		static void Load (string sceneName) {
			scene.Clear ();
			destroyed.Clear ();
			invokes.Clear ();
			pendingScene = null;
			loadedScene = sceneName;
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			foreach (MonoBehaviour b in Scripts ()) {
				if (b.gameObject.activeInHierarchy && !b.awoken) {
					b.awoken = true;
					Call (b, "Awake");
				}
			}
			foreach (MonoBehaviour b in Scripts ()) {
				if (b.gameObject.activeInHierarchy && b.enabled && b.awoken && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in Scripts ()) {
				if (b.gameObject.activeInHierarchy && b.enabled && b.started) {
					Call (b, "Update");
				}
			}
			foreach (GameObject go in scene.ToArray ()) {
				foreach (Component c in go.components) {
					if (c is NavMeshAgent && ((NavMeshAgent)c).enabled && go.activeInHierarchy) {
						((NavMeshAgent)c).Move (deltaTime);
					}
				}
			}
			foreach (Invocation i in invokes.ToArray ()) {
				if (i.time <= Time.now) {
					invokes.Remove (i);
					Call (i.target, i.method);
				}
			}
			foreach (GameObject go in destroyed) {
				Remove (go);
			}
			destroyed.Clear ();
			if (pendingScene != null) {
				string name = pendingScene;
				Load (name);
				Action build;
				if (sceneBuilders.TryGetValue (name, out build)) {
					build ();
				}
			}
			Input.Clear ();
		}

		public static void PressMouse (int button) {
			Input.down [button] = true;
		}

		public static void ReleaseMouse (int button) {
			Input.up [button] = true;
		}

		/// <summary>
		/// Releases the named button "Click".
		/// </summary>
		public static void ReleaseClick () {
			Input.clickUp = true;
		}

		public static void MoveMouse (Vector3 position) {
			Input.mousePosition = position;
		}

		public static void PointerEnter (GameObject target) {
			foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler> (target)) {
				h.OnPointerEnter (new PointerEventData ());
			}
		}

		public static void PointerExit (GameObject target) {
			foreach (IPointerExitHandler h in Handlers<IPointerExitHandler> (target)) {
				h.OnPointerExit (new PointerEventData ());
			}
		}

		/// <summary>
		/// A click on the object with the given button, hitting it at the given world point.
		/// </summary>
		public static void Click (GameObject target, PointerEventData.InputButton button, Vector3 worldPosition) {
			PointerEventData ev = new PointerEventData ();
			ev.button = button;
			ev.pointerCurrentRaycast.worldPosition = worldPosition;
			foreach (IPointerDownHandler h in Handlers<IPointerDownHandler> (target)) {
				h.OnPointerDown (ev);
			}
			foreach (IPointerUpHandler h in Handlers<IPointerUpHandler> (target)) {
				h.OnPointerUp (ev);
			}
			foreach (IPointerClickHandler h in Handlers<IPointerClickHandler> (target)) {
				h.OnPointerClick (ev);
			}
		}

		static T[] Handlers<T> (GameObject target) {
			return target.components.OfType<T> ().ToArray ();
		}

		static MonoBehaviour[] Scripts () {
			return scene.SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		static void Call (MonoBehaviour b, string method) {
			MethodInfo m = Find (b.GetType (), method, 0);
			if (m != null) {
				m.Invoke (b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		/// <summary>
		/// Finds a method by name on the class or its bases, private ones too, as Unity does.
		/// </summary>
		internal static MethodInfo Find (Type type, string method, int parameters) {
			for (Type t = type; t != null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == method && m.GetParameters ().Length == parameters) {
						return m;
					}
				}
			}
			return null;
		}

		static void Remove (GameObject go) {
			go.transform.SetParent (null);
			foreach (Transform child in go.transform.children.ToArray ()) {
				Remove (child.gameObject);
			}
			scene.Remove (go);
		}
	}
}
