/*
 * Moves a Rigidbody character in one of three modes, chosen each frame: player input, following a
 * target through a NavMeshAgent, or standing still. Update reads input or feeds the agent its
 * destination, and it keeps a smoothed velocity measured from the change in position. FixedUpdate
 * then applies the motion to the Rigidbody. The agent only plans the path: Start stops it from
 * moving the transform, and FixedUpdate writes the body's position back to it.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(Rigidbody))]
public class CharacterMover : MonoBehaviour {
	public Rigidbody rb;
	public LayerMask groundLayerMask;
	public Vector2 currentInput;
	public float speed = 2f;
	public float turnSlerpRate = 5f;
	public bool playerControllable;
	Transform camTran;
	public bool followTarget;
	public NavMeshAgent nav;
	public Transform target;
	public Vector3 targetPosition;

	Vector3 lastPosition;
	Vector3 smoothVelocity;

	void Start () {
		targetPosition = transform.position;
		if (nav) {
			// With its own position and rotation updates off, the agent never moves the transform,
			// so the Rigidbody is the only thing moving it; the agent just supplies
			// steeringTarget.
			nav.updateRotation = false;
			nav.updatePosition = false;
		}

		lastPosition = transform.position;

	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		// Velocity is measured from the real change in position; the lerp at 5*deltaTime then
		// moves about 8% of the way to each new estimate at 60 fps.
		Vector3 estVelocity = (pos - lastPosition) / Time.deltaTime;
		smoothVelocity = Vector3.Lerp(smoothVelocity, estVelocity, 5f * Time.deltaTime);
		lastPosition = pos;
		if (playerControllable) {
			/// Accept user input.
			currentInput.x = Input.GetAxis("Horizontal");
			currentInput.y = Input.GetAxis("Vertical");
			if (nav) {
				nav.enabled = false;
			}

		} else if (followTarget) {
			nav.enabled = true;
			
			if (target) {
				// With no target Transform, the last targetPosition is kept; Start sets it to the
				// start position.
				targetPosition = target.position;
			}

			// Speed and destination are pushed to the agent only when they differ, so an unchanged
			// target doesn't trigger SetDestination every frame.
			if (nav.speed != speed) {
				nav.speed = speed;
			}

			if (nav.destination != targetPosition) {
				nav.SetDestination(targetPosition);
			}
		
		} else {
			if (nav) {
				nav.enabled = false;
			}
		}
	
	}



	void FixedUpdate() {
		if (playerControllable) {
			ApplyPlayerMovement();
		} else if (followTarget) {
			/// Stop moving towards target if we're at it.
			Vector3 toTarget = nav.steeringTarget - transform.position;
			toTarget.y = 0f;
			// Beyond 2 units from the next path corner the body heads straight at it at full
			// speed; within 2 units, horizontal speed drops by 2 per second, e.g. from 2 to 0 in
			// one second.
			if (toTarget.magnitude > 2f) {
				Vector3 idealVelocity = toTarget.normalized * speed;
				idealVelocity.y = rb.velocity.y;
				rb.velocity = idealVelocity;
			} else {
				Vector3 idealVelocity = rb.velocity;
				idealVelocity.x = Mathf.MoveTowards(idealVelocity.x, 0f, 2f * Time.deltaTime);
				idealVelocity.z = Mathf.MoveTowards(idealVelocity.z, 0f, 2f * Time.deltaTime);

				rb.velocity = idealVelocity;
			}

			/// Turn the tortoise towards its movement direction.
			if (smoothVelocity.magnitude > 0.1f) {
				Vector3 facing = smoothVelocity; facing.y = 0f; facing.Normalize();
				Quaternion idealFacing = Quaternion.LookRotation(facing);
				Quaternion fromRotation = transform.rotation;
				Quaternion toRotation = Quaternion.Slerp(fromRotation, idealFacing, turnSlerpRate * Time.deltaTime);
				rb.MoveRotation(toRotation);
			}

			// Feeding back the body's position keeps the agent's steeringTarget relative to where
			// the body really is.
			nav.nextPosition = transform.position;
		}
	}


	/// <summary>
	/// Input is mapped into the camera's flattened frame, with Vertical along the camera's forward
	/// and Horizontal along its right. The body turns toward that direction and then moves along
	/// its own forward at speed times input magnitude, so it walks in an arc while turning; below
	/// 0.01 input the horizontal velocity is zeroed.
	/// </summary>
	void ApplyPlayerMovement() {
		/// give user control
		// move the character manually
		if (camTran == null) {
			camTran = Camera.main.transform;
		}

		Vector3 dirForward = camTran.forward; dirForward.y = 0f; dirForward.Normalize();
		float magnitude = currentInput.magnitude;
		if (magnitude > 0.01f) {
			Vector2 dir = currentInput.normalized;
			Vector3 desiredMoveDir = (Quaternion.LookRotation(dirForward) * (Vector3.forward * dir.y + Vector3.right * dir.x));

			if (magnitude > 0.1f) {
				RotateTowardsMovementDirection(desiredMoveDir.normalized);
			}

			Vector3 velocity = (rb.rotation * Vector3.forward) * magnitude * speed;
			velocity.y = rb.velocity.y;
			rb.velocity = velocity;
		} else {
			Vector3 velocity = rb.velocity;
			velocity.x = 0f;
			velocity.z = 0f;
			rb.velocity = velocity;
		}
	}


	/// <summary>
	/// Each call slerps turnSlerpRate*deltaTime of the remaining yaw, e.g. 5 * 0.02 = 10% per
	/// physics step.
	/// </summary>
	void RotateTowardsMovementDirection(Vector3 desiredFacing) {
		Quaternion fromRotation = rb.rotation;

		desiredFacing.y = 0f; desiredFacing.Normalize();

		Quaternion toRotation;

		toRotation = Quaternion.LookRotation(desiredFacing);
		Quaternion rotation = Quaternion.Slerp(fromRotation, toRotation, Time.deltaTime * turnSlerpRate);
		rb.MoveRotation(rotation);
	}

}
