using System.Collections.Generic;
using UnityEngine;

public class Egg : MonoBehaviour {
	
	public bool cracked;

	public static List<Egg> allEggs = new List<Egg>();

	public string eggParticleSystemName = "EggCrackParticleSystem";
	public AudioSet eggCrackAudio;
	private void OnEnable() {
		// The static list holds only enabled eggs, so the level's egg count drops as soon as an
		// egg is disabled or destroyed.
		allEggs.Add(this);
	}

	private void OnDisable() {
		allEggs.Remove(this);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter(Collision collision) {
		if (cracked) {
			return;
		}

		Rigidbody rb = collision.rigidbody;
		if (rb == null) {
			return;
		}

		int layer = rb.gameObject.layer;
		switch (layer) {
			// Only bodies on the hand interactor and body layers crack an egg.
			case Layers.HAND_INTERACTOR:
			case Layers.BODY: {

				// Setting cracked first stops a second contact in the same step from cracking it
				// again.
				cracked = true;
				Transform t = Cached.FindTransform(eggParticleSystemName);
				ParticleSystem ps = t.GetComponent<ParticleSystem>();
				t.position = transform.position;
				ps.Emit(100);

				if (eggCrackAudio != null) {
					ProcAudioSource.Play(eggCrackAudio.randomClip, transform.position, 1f, Random.Range(0.8f, 1.2f));
				}
				
				Destroy(gameObject);

				break;
			}
		}
	}

}
