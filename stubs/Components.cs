// Stands in for the Unity engine's built-in components, input, time and attributes, which no
// registry serves here: a plain replacement with only the members that the scripts and the host
// call. Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime, unscaledDeltaTime, timeScale = 1f;
	}

	public enum KeyCode { Slash, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, R, Escape, Tab, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input {
		// Set by the host: the names of the keys (KeyCode) and buttons held.
		public static HashSet<string> held = new HashSet<string>();
		public static Vector3 mousePosition;
		static HashSet<string> last = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		internal static void NextFrame() {
			down = held.Except(last).ToHashSet();
			up = last.Except(held).ToHashSet();
			last = held.ToHashSet();
		}

		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
		/// <summary>
		/// Each axis is -1, 0 or 1 at once from the arrow keys held, and both arrows together give
		/// 0, unlike Unity, whose keyboard axes ramp toward those values.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? Held("RightArrow") - Held("LeftArrow") : Held("UpArrow") - Held("DownArrow");
		static float Held(string key) => held.Contains(key) ? 1f : 0f;
	}

	public static class Application {
		public static bool isPlaying = true;
		public static void Quit() => Engine.quit = true;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct LayerMask {
		public int value;
	}

	public class SerializeField : Attribute { }
	public class CreateAssetMenu : Attribute { }
	public class Multiline : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	public class Tooltip : Attribute { public Tooltip(string tooltip) { } }
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MoveRotation(Quaternion rot) => rotation = rot;
	}

	// A box of the given size, scaled with its object and not turned with it.
	public class Collider : Behaviour {
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
	}

	public class Collision {
		public Rigidbody rigidbody;
		public GameObject gameObject;
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Takes the first live camera whatever its tag, unlike Unity, which returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.Live<Camera>().FirstOrDefault();
		// The screen is 1920 by 1080 pixels.
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / 1920f, position.y / 1080f, position.z);
	}

	public class AudioClip : Object {
		public float length = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets the flag, which stays true until Stop, unlike Unity, where isPlaying turns
		/// false once a clip that does not loop has ended.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component {
		public int particleCount;
		public void Emit(int count) => particleCount += count;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public class MaterialPropertyBlock {
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors[name];
	}

	public class MeshRenderer : Component {
		MaterialPropertyBlock block;
		public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties;
		public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.colors = new Dictionary<string, Color>(block.colors);
	}

	public struct GradientColorKey {
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public class Gradient {
		public GradientColorKey[] colorKeys = new GradientColorKey[0];

		public Color Evaluate(float time) {
			GradientColorKey[] keys = colorKeys;
			if (keys.Length == 0) {
				return new Color(1f, 1f, 1f);
			}
			for (int i = 0; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					return i == 0 ? keys[0].color : Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
				}
			}
			return keys[keys.Length - 1].color;
		}
	}
}
