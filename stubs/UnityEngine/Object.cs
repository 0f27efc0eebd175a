/*
 * Stands in for the Unity engine: its object model. GameObjects hold components, the first of
 * which is always their Transform, and every GameObject made belongs to the scene that the Host
 * runs. Transforms keep world positions only.
 */
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {

		public string name;

		/// <summary>
		/// Copies a GameObject with its children and components and their field values.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy ();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Takes the GameObject out of the scene at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			Host.destroyed.Add ((GameObject)obj);
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();

		public bool activeSelf { get; private set; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			AddComponent<Transform> ();
			Host.scene.Add (this);
		}

		public Transform transform {
			get {
				return (Transform)components [0];
			}
		}

		internal bool activeInHierarchy {
			get {
				return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// Adds a component, as the inspector does. A RectTransform takes the Transform's place, so
		/// it is added before the object is given a parent or children.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			if (c is Transform && components.Count > 0) {
				components [0] = c;
			} else {
				components.Add (c);
			}
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default (T);
		}

		public void SendMessage (string methodName, SendMessageOptions options) {
			Send (methodName, new object[0], options);
		}

		public void SendMessage (string methodName, object value) {
			Send (methodName, new object[] { value }, SendMessageOptions.RequireReceiver);
		}

		void Send (string methodName, object[] args, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = Host.Find (c.GetType (), methodName, args.Length);
				if (c is MonoBehaviour && m != null) {
					m.Invoke (c, BindingFlags.DoNotWrapExceptions, null, args, null);
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			foreach (GameObject go in Host.scene) {
				if (go.tag == tag && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		internal GameObject Copy () {
			GameObject copy = new GameObject (name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.components.Clear ();
			foreach (Component c in components) {
				copy.components.Add (c.CopyTo (copy));
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy ().transform.SetParent (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get {
				return gameObject.transform;
			}
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component CopyTo (GameObject owner) {
			Component c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {

		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Calls the named method on this script after the given seconds.
		/// </summary>
		public void Invoke (string methodName, float time) {
			Host.invokes.Add (new Host.Invocation (this, methodName, Time.now + time));
		}

		internal override Component CopyTo (GameObject owner) {
			MonoBehaviour c = (MonoBehaviour)base.CopyTo (owner);
			c.awoken = false;
			c.started = false;
			return c;
		}
	}

	public class Transform : Component {

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent { get; private set; }

		public Vector3 forward {
			get {
				return rotation * new Vector3 (0f, 0f, 1f);
			}
		}

		public int childCount {
			get {
				return children.Count;
			}
		}

		public void SetParent (Transform p) {
			if (parent != null) {
				parent.children.Remove (this);
			}
			parent = p;
			if (p != null) {
				p.children.Add (this);
			}
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		public T GetComponentInChildren<T> (bool includeInactive) {
			if (includeInactive || gameObject.activeInHierarchy) {
				T c = GetComponent<T> ();
				if (c != null) {
					return c;
				}
			}
			foreach (Transform child in children) {
				T c = child.GetComponentInChildren<T> (includeInactive);
				if (c != null) {
					return c;
				}
			}
			return default (T);
		}

		internal override Component CopyTo (GameObject owner) {
			Transform t = (Transform)base.CopyTo (owner);
			t.parent = null;
			t.children = new List<Transform> ();
			return t;
		}
	}

	public class RectTransform : Transform {

		public Rect rect;
	}
}
