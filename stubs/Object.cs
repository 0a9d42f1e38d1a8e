// Stands in for the Unity engine's objects, components and transforms, which no registry serves
// here: a plain replacement with only the members that the scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add((obj, Time.time + t));
		public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
		public static T[] FindObjectsOfType<T>() where T : Component => Engine.Live<T>().ToArray();

		// Copies the object's GameObject with its children and components; fields that point into
		// the copied hierarchy are pointed at the copy's own parts.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = Engine.loading;
			Engine.loading = true;
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object part in map.Values) {
				for (Type type = part.GetType(); part is Component && type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (field.GetValue(part) is Object target && map.TryGetValue(target, out Object mapped)) {
							field.SetValue(part, mapped);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.loading = wasLoading;
			Engine.Refresh(copy);
			return (T)map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
			map[source] = copy;
			Transform from = source.transform, to = copy.transform;
			map[from] = to;
			to.parent = parent;
			(to.localPosition, to.localRotation, to.localScale) = (from.localPosition, from.localRotation, from.localScale);
			foreach (Component c in source.components.Skip(1)) {
				// MemberwiseClone is shallow, so arrays, lists, events and gradients in a copied
				// component stay shared with the original, unlike Unity, which gives the copy its
				// own serialized data.
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is Behaviour b) {
					b.on = b.started = false;
				}
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in from.children) {
				Copy(child.gameObject, to, map);
			}
			return copy;
		}

		// As Unity's serializer does, null arrays, lists, events and gradients in serialized fields
		// get empty ones.
		internal static void Fill(object target) {
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				Type type = field.FieldType;
				// Null strings are left null here, unlike Unity's serializer, which gives
				// serialized string fields an empty string.
				if (field.GetValue(target) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) {
					continue;
				}
				if (type.IsArray) {
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				} else if (type == typeof(UnityEvent) || type == typeof(Gradient) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) {
					field.SetValue(target, Activator.CreateInstance(type));
				}
			}
		}
	}

	public class GameObject : Object {
		public int layer;
		// Not a Unity member: a prefab is not in the scene, so its own scripts never run.
		public bool prefab;
		public bool activeSelf { get; internal set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject") {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => transform.parent ? transform.parent.gameObject.inScene : !prefab;
		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Tree()));

		public void SetActive(bool value) {
			activeSelf = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Any(required.type.IsInstanceOfType)) {
					AddComponent(required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Fill(c);
			Engine.Refresh(this);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool on, started;
		public bool enabled {
			get => isEnabled;
			set { isEnabled = value; Engine.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Returns nothing and starts even on an inactive object, unlike Unity, which returns a
		/// Coroutine and refuses to start one on an inactive object.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.Coroutine co = new Engine.Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			Engine.Resume(co);
		}

		public void StopAllCoroutines() => Engine.coroutines.RemoveAll(co => co.owner == this);
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new() {
			T instance = new T();
			Fill(instance);
			return instance;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal Quaternion localRotation = Quaternion.identity;

		internal Vector3 lossyScale => parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale;

		public Vector3 position {
			get => parentTransform ? parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition) + parentTransform.position : localPosition;
			set => localPosition = parentTransform ? Vector3.Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale) : value;
		}

		public Quaternion rotation {
			get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
			set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
		}

		// Setting the parent keeps the world pose.
		public Transform parent {
			get => parentTransform;
			set {
				(Vector3 p, Quaternion r, Vector3 s) = (position, rotation, lossyScale);
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
				position = p;
				rotation = r;
				localScale = value ? Vector3.Divide(s, value.lossyScale) : s;
				Engine.Refresh(gameObject);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Rotate(float x, float y, float z) => rotation *= Quaternion.Euler(x, y, z);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

		public void DetachChildren() {
			foreach (Transform child in children.ToList()) {
				child.parent = null;
			}
		}
	}
}
