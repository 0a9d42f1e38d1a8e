/*
 * A running hare picks its own speed and random colours when it starts. In each physics step it
 * runs along runDirection, swung by a yaw that is re-rolled at random intervals, and it turns
 * smoothly to face its velocity. Update plays a random sound every few seconds.
 */
using UnityEngine;

public class Hare : MonoBehaviour {
	
	public Vector2 speedRange = new Vector2(3f, 6f);
	public float speed = 4f;
	public Rigidbody rb;
	public Vector3 runDirection = new Vector3(0f, 0f, -1f);
	public Vector3 crazyAngleRange = new Vector2(-60f, 60f);
	public Vector2 crazyInterval = new Vector2(1f, 3f);
	Vector3 swayDir;
	public Vector2 jumpSpeedRange = new Vector2(5f, 10f);
	public Gradient colorTopGradient;
	public Gradient colorBottomGradient;
	
	float nextLaughTime;
	float nextSwayTime;
	float nextJumpTime;
	public AudioSource myAudioSource;
	public AudioSet rabbitSounds;

	public MeshRenderer mr;
	void Start () {
		speed = Random.Range(speedRange.x, speedRange.y);
		Color cTop = colorTopGradient.Evaluate(Random.value);
		Color cBottom = colorBottomGradient.Evaluate(Random.value);
		// A property block gives this renderer its own colours without creating a separate
		// material.
		MaterialPropertyBlock mpb = new MaterialPropertyBlock();
		mpb.SetColor("_Color0Top", cTop);
		mpb.SetColor("_Color0Bottom", cBottom);
		mr.SetPropertyBlock(mpb);
		nextLaughTime = Random.Range(0f, 5f);
	}

	void Update () {
		if (Time.time > nextLaughTime) {
			// A laugh is tried every 3 to 8 seconds and plays 75% of the time, with a new clip,
			// pitch and volume each time.
			nextLaughTime = Time.time + Random.Range(3f, 8f);
			if (Random.value < 0.75f) {
				myAudioSource.Stop();
				myAudioSource.clip = rabbitSounds.randomClip;
				myAudioSource.pitch = Random.Range(0.8f, 1.2f);
				myAudioSource.volume = Random.Range(0.8f, 1f);
				myAudioSource.Play();
			}
		}
	}

	void FixedUpdate() {
		if (Time.time > nextSwayTime) {
			nextSwayTime = Time.time + Random.Range(crazyInterval.x, crazyInterval.y);
			float swayAngle = Random.Range(crazyAngleRange.x, crazyAngleRange.y);
			// For example, a yaw of 30 degrees turns runDirection (0,0,-1) into about
			// (-0.5,0,-0.87).
			swayDir = Quaternion.Euler(0f, swayAngle, 0f) * runDirection;
		}

		Vector3 velocity = swayDir * speed;
		// Vertical velocity is kept so that gravity and hops still act.
		velocity.y = rb.velocity.y;
		rb.velocity = velocity;

		if (velocity.magnitude > 0.01f) {
			Quaternion idealRotation = Quaternion.LookRotation(velocity.normalized);
			// A slerp factor of 10*deltaTime closes 20% of the remaining angle per 0.02 s step.
			rb.rotation = Quaternion.Slerp(rb.rotation, idealRotation, 10f * Time.deltaTime);
		}
	}

	void OnCollisionStay(Collision collision) {
		// Contact with the ground makes a hop, at most once every half second.
		if (collision.gameObject.layer == Layers.GROUND && Time.time > nextJumpTime) {
			Vector3 velocity = rb.velocity;
			velocity.y += Random.Range(jumpSpeedRange.x, jumpSpeedRange.y);
			nextJumpTime = Time.time + 0.5f;
			rb.velocity = velocity;
		}
	}

}
