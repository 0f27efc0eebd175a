/*
 * Stands in for the Unity engine: the built-in components the scripts use. The Animator keeps
 * bool parameters and restarts its one-second, never-looping state whenever one changes. The
 * NavMeshAgent walks straight to its destination over a flat floor at y = 0. The Camera sees the
 * floor from above, ten pixels to a unit, centred on the screen's width.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	[AttributeUsage (AttributeTargets.Field)]
	public class ColorUsageAttribute : Attribute {

		public ColorUsageAttribute (bool showAlpha, bool hdr) {
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public class Sprite : Object {
	}

	public class Renderer : Component {

		public Bounds bounds;
	}

	public class MeshRenderer : Renderer {
	}

	public struct AnimatorStateInfo {

		public bool loop;
		public float normalizedTime;
	}

	public class Animator : Behaviour {

		Dictionary<string, bool> parameters = new Dictionary<string, bool> ();
		float stateStart;

		public void SetBool (string name, bool value) {
			if (GetBool (name) != value) {
				parameters [name] = value;
				stateStart = Time.now;
			}
		}

		public bool GetBool (string name) {
			bool value;
			parameters.TryGetValue (name, out value);
			return value;
		}

		public bool IsInTransition (int layerIndex) {
			// This stub always gives false, unlike Unity, which gives true while a transition
			// runs.
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			AnimatorStateInfo info = new AnimatorStateInfo ();
			// In this stub, normalizedTime is the seconds since a bool last changed and loop stays
			// false, unlike Unity, where normalizedTime is the share of the state's length played.
			info.normalizedTime = Time.now - stateStart;
			return info;
		}
	}

	public class NavMeshAgent : Behaviour {

		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3 destination;

		public bool pathPending {
			get {
				return false;
			}
		}

		public bool hasPath { get; private set; }
		public float remainingDistance { get; private set; }
		public Vector3 velocity { get; private set; }

		public bool SetDestination (Vector3 target) {
			destination = target;
			Move (0f);
			return true;
		}

		internal void Move (float deltaTime) {
			Vector3 toGo = destination - transform.position;
			float distance = Vector3.Distance (transform.position, destination);
			float step = Math.Min (speed * deltaTime, distance);
			if (distance > stoppingDistance && distance > 0f) {
				transform.position = transform.position + toGo * (step / distance);
			}
			remainingDistance = Vector3.Distance (transform.position, destination);
			hasPath = remainingDistance > stoppingDistance;
			velocity = hasPath ? toGo * (speed / distance) : Vector3.zero;
		}
	}

	public struct NavMeshHit {

		public Vector3 position;
	}

	public static class NavMesh {

		public const int AllAreas = -1;

		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit.position = new Vector3 (sourcePosition.x, 0f, sourcePosition.z);
			// This stub drops y to 0 and ignores areaMask, unlike Unity, which finds the nearest
			// NavMesh point within maxDistance.
			return Math.Abs (sourcePosition.y) <= maxDistance;
		}
	}

	public class Camera : Behaviour {

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 p = position - transform.position;
			return new Vector3 (Screen.width / 2f + p.x * 10f, p.z * 10f, p.y);
		}
	}
}
