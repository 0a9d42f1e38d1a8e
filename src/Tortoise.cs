using System.Collections.Generic;
using UnityEngine;

public class Tortoise : MonoBehaviour {

	public static List<Tortoise> allTortoises = new List<Tortoise>();

	public CharacterMover mover;

	private void OnEnable() {
		allTortoises.Add(this);
	}

	private void OnDisable() {
		allTortoises.Remove(this);
	}

	/// <summary>
	/// A tortoise walks while its mover is player-controlled or follows a target; fortifying ends
	/// both.
	/// </summary>
	public bool walking {
		get { return mover.playerControllable || mover.followTarget; }
	}

	/// <summary>
	/// Clears the list, then adds each walking tortoise and the ones stacked on it (riding on it,
	/// in its children), each once.
	/// </summary>
	public static void GetAllWalkingAndTheirStackedTortoises(List<Tortoise> tortoises) {
		tortoises.Clear();
		for (int i = 0; i < allTortoises.Count; i++) {
			if (allTortoises[i].walking) {
				// The list from GetComponentsInChildren starts with the walking tortoise itself.
				foreach (Tortoise t in allTortoises[i].GetComponentsInChildren<Tortoise>()) {
					if (!tortoises.Contains(t)) {
						tortoises.Add(t);
					}
				}
			}
		}
	}

	/// <summary>
	/// Each walking tortoise stops and turns kinematic, so it holds its place as a wall.
	/// </summary>
	public static void FortifyAllWalkingTortoises() {
		for (int i = 0; i < allTortoises.Count; i++) {
			Tortoise t = allTortoises[i];
			if (t.walking) {
				t.mover.playerControllable = false;
				t.mover.followTarget = false;
				t.mover.rb.isKinematic = true;
			}
		}
	}
}
