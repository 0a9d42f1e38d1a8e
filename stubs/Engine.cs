// Stands in for the Unity engine's player loop and physics, which no registry serves here: the
// host steps it one frame at a time. Not a Unity class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 0.02f;
		// Builds the scene of a build index; the host registers it.
		public static Action<int> loader;
		public static bool quit;
		internal static int sceneIndex, pendingScene = -1;
		internal static bool loading;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, float time)> doomed = new List<(Object, float)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float wakeTime;
		}

		// Ends the scene's objects and builds the scene of that index; its scripts are enabled
		// once all of it is built, as a loaded scene's are.
		public static void Load(int index) {
			foreach (GameObject go in objects.ToList()) {
				Kill(go);
			}
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			contacts.Clear();
			sceneIndex = index;
			pendingScene = -1;
			loading = true;
			loader(index);
			loading = false;
			foreach (GameObject go in objects.ToList()) {
				Refresh(go);
			}
		}

		public static void Step() {
			Input.NextFrame();
			Time.unscaledDeltaTime = frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = Live<MonoBehaviour>().ToList();
			// No Awake message is sent anywhere in this stub, unlike Unity, which calls Awake
			// before OnEnable and Start.
			foreach (MonoBehaviour script in scripts.Where(s => !s.started)) {
				script.started = true;
				Send(script, "Start");
			}
			// FixedUpdate runs exactly once a frame with the scaled deltaTime, whereas Unity runs
			// it at a fixed step, zero or more times a frame, so under a timeScale of 0.5 Unity
			// would run it about every other frame.
			foreach (MonoBehaviour script in scripts) {
				Send(script, "FixedUpdate");
			}
			Simulate();
			foreach (MonoBehaviour script in scripts) {
				Send(script, "Update");
			}
			foreach (Coroutine co in coroutines.ToList()) {
				// A coroutine started during this frame's scripts that yields anything but
				// WaitForSeconds has a wake time of now, so it is resumed again here in the same
				// frame, unlike Unity, which resumes it no earlier than the next frame.
				if (coroutines.Contains(co) && Time.time >= co.wakeTime) {
					Resume(co);
				}
			}
			foreach ((Object obj, float time) in doomed.ToList()) {
				if (time <= Time.time) {
					doomed.Remove((obj, time));
					Kill(obj);
				}
			}
			if (pendingScene >= 0) {
				Load(pendingScene);
			}
		}

		internal static IEnumerable<T> Live<T>() where T : Component =>
			objects.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled).ToList();

		internal static void Resume(Coroutine co) {
			if (co.routine.MoveNext()) {
				co.wakeTime = Time.time + ((co.routine.Current as WaitForSeconds)?.seconds ?? 0f);
			} else {
				coroutines.Remove(co);
			}
		}

		static void Send(Component target, string message, object arg = null) {
			if (!(target is MonoBehaviour script) || (message != "OnDisable" && !script.on)) {
				return;
			}
			if (!messages.TryGetValue((target.GetType(), message), out MethodInfo method)) {
				messages[(target.GetType(), message)] = method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
		}

		// Calls OnEnable and OnDisable as behaviours are activated and deactivated; coroutines end
		// with their object's activity.
		internal static void Refresh(GameObject root) {
			if (loading) {
				return;
			}
			foreach (GameObject go in root.Tree().ToList()) {
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) {
					bool on = b.enabled && !b.destroyed && go.activeInHierarchy && go.inScene;
					if (on != b.on) {
						b.on = on;
						if (!go.activeInHierarchy) {
							coroutines.RemoveAll(co => co.owner == b);
						}
						Send(b, on ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		internal static void Kill(Object obj) {
			if (!obj) {
				return;
			}
			if (obj is GameObject go) {
				foreach (GameObject g in go.Tree().ToList()) {
					g.destroyed = true;
					g.components.ForEach(c => c.destroyed = true);
				}
				Refresh(go);
				go.transform.parent?.children.Remove(go.transform);
				objects.RemoveAll(g => g.destroyed);
			} else {
				Component c = (Component)obj;
				c.destroyed = true;
				Refresh(c.gameObject);
				c.gameObject.components.Remove(c);
			}
		}

		// Bodies move by their velocity under gravity and don't sink into colliders that are
		// static or kinematic; touching colliders get the collision and trigger messages.
		static void Simulate() {
			List<Collider> colliders = Live<Collider>().ToList();
			foreach (Rigidbody rb in Live<Rigidbody>().Where(r => !r.isKinematic)) {
				rb.velocity += new Vector3(0f, -9.81f, 0f) * Time.deltaTime;
				rb.transform.position += rb.velocity * Time.deltaTime;
				foreach (Collider c in colliders.Where(c => c.attachedRigidbody == rb && !c.isTrigger)) {
					foreach (Collider wall in colliders.Where(w => !w.isTrigger && (!w.attachedRigidbody || w.attachedRigidbody.isKinematic))) {
						PushOut(rb, c, wall);
					}
				}
			}
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if ((!a.attachedRigidbody && !b.attachedRigidbody) || a.attachedRigidbody == b.attachedRigidbody || Enumerable.Range(0, 3).Any(k => Depth(a, b, k) < -0.01f)) {
						continue;
					}
					touching.Add((a, b));
					bool first = !contacts.Contains((a, b));
					// Only the entering trigger message is sent; OnTriggerStay, OnTriggerExit and
					// OnCollisionExit never come, unlike Unity.
					if (a.isTrigger || b.isTrigger) {
						if (first) {
							SendAll(a, "OnTriggerEnter", b);
							SendAll(b, "OnTriggerEnter", a);
						}
					} else {
						string message = first ? "OnCollisionEnter" : "OnCollisionStay";
						SendAll(a, message, new Collision { rigidbody = b.attachedRigidbody, gameObject = b.gameObject });
						SendAll(b, message, new Collision { rigidbody = a.attachedRigidbody, gameObject = a.gameObject });
					}
				}
			}
			contacts = touching;
		}

		static void SendAll(Collider c, string message, object arg) {
			foreach (Component script in c.gameObject.components.ToList()) {
				Send(script, message, arg);
			}
		}

		static Vector3 Extent(Collider c) {
			Vector3 e = Vector3.Scale(c.size, c.transform.lossyScale) * 0.5f;
			return new Vector3(MathF.Abs(e.x), MathF.Abs(e.y), MathF.Abs(e.z));
		}

		static float Depth(Collider a, Collider b, int axis) =>
			Extent(a)[axis] + Extent(b)[axis] - MathF.Abs(a.transform.position[axis] - b.transform.position[axis]);

		static void PushOut(Rigidbody rb, Collider c, Collider wall) {
			float[] depth = { Depth(c, wall, 0), Depth(c, wall, 1), Depth(c, wall, 2) };
			if (depth.Min() <= 0f) {
				return;
			}
			int axis = Array.IndexOf(depth, depth.Min());
			float sign = c.transform.position[axis] < wall.transform.position[axis] ? -1f : 1f;
			Vector3 p = rb.transform.position, v = rb.velocity;
			p[axis] += sign * depth[axis];
			if (v[axis] * sign < 0f) {
				v[axis] = 0f;
			}
			rb.transform.position = p;
			rb.velocity = v;
		}
	}
}
