// Stands in for Unity's UnityEvent, scene manager and NavMesh, TextMesh Pro and Cinemachine, which
// no registry serves here: a plain replacement with only the members that the scripts and the
// host call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Events {
	public class UnityEvent {
		List<Action> calls = new List<Action>();
		public void AddListener(Action call) => calls.Add(call);

		public void Invoke() {
			foreach (Action call in calls.ToList()) {
				call();
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		// The scene is ended and the new one built at the end of the frame.
		public static void LoadSceneAsync(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
	}
}

namespace UnityEngine.AI {
	// Plans a straight path: the next point to steer for is the destination.
	public class NavMeshAgent : Behaviour {
		public bool updateRotation = true, updatePosition = true;
		public float speed = 3.5f;
		public Vector3 destination, nextPosition;
		public Vector3 steeringTarget => destination;

		public bool SetDestination(Vector3 target) {
			destination = target;
			return true;
		}
	}
}

namespace TMPro {
	public class TextMeshProUGUI : MonoBehaviour {
		public string text = "";
		public Color color;
	}
}

namespace Cinemachine {
	public class CinemachineTargetGroup : MonoBehaviour {
		public List<(Transform target, float weight, float radius)> m_Targets = new List<(Transform, float, float)>();
		public void AddMember(Transform t, float weight, float radius) => m_Targets.Add((t, weight, radius));
		public void RemoveMember(Transform t) => m_Targets.RemoveAll(m => m.target == t);

		// The group's transform stands at its members' weighted centre.
		void Update() {
			Vector3 sum = Vector3.zero;
			float weights = 0f;
			foreach ((Transform target, float weight, float radius) in m_Targets.Where(m => m.target)) {
				sum += target.position * weight;
				weights += weight;
			}
			if (weights > 0f) {
				transform.position = sum / weights;
			}
		}
	}

	public class CinemachineVirtualCamera : MonoBehaviour {
		object[] pipeline = { new CinemachineTransposer(), new CinemachineGroupComposer() };
		public T GetCinemachineComponent<T>() => pipeline.OfType<T>().FirstOrDefault();
	}

	public class CinemachineTransposer {
		public Vector3 m_FollowOffset;
		public float m_XDamping, m_YDamping, m_ZDamping;
	}

	public class CinemachineGroupComposer {
		public float m_HorizontalDamping, m_VerticalDamping;
	}
}
