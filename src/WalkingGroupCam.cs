/*
 * Drives a Cinemachine camera that frames a group of tortoises. Every frame it sets the follow
 * offset, rotated by a yaw that the player drags with Fire3, and picks the damping. Every quarter
 * second it brings the group's members in line with the walking and stacked tortoises. When the
 * group is empty, a default target takes their place and is steered with the movement axes.
 */
using UnityEngine;
using Cinemachine;
using System.Collections.Generic;

public class WalkingGroupCam : MonoBehaviour {

	public CinemachineTargetGroup targetGroup;
	public Camera cam;
	public float camSpeed = 3f;
	public Vector3 camFollowOffset = new Vector3(0f, 3f, -5f);
	public CinemachineVirtualCamera vCam;
	public float yawSpeed = 1f;

    List<Tortoise> activeTortoises = new List<Tortoise>();
    HashSet<Tortoise> activeTortoisesHashSet = new HashSet<Tortoise>();
	HashSet<Tortoise> tortoisesInTargetGroup = new HashSet<Tortoise>();
    List<Tortoise> tortoisesToRemove = new List<Tortoise>();

    float nextUpdateTime = 0f;
	public Transform defaultCamTarget;
	public float yaw = 0f;
	bool rotationMode;
	Vector3 startMousePosition;
	float startYaw;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (LevelController.genReleased) {
			// After the hares are released, the camera pulls back higher and farther.
			camFollowOffset = new Vector3(0f, 6f, -20);
		}

		if (Input.GetButtonDown("Fire3")) {
			rotationMode = true;
			startMousePosition = cam.ScreenToViewportPoint(Input.mousePosition);
			startYaw = yaw;
		} else if (Input.GetButtonUp("Fire3")) {
			rotationMode = false;
		}

		if (rotationMode) {
			// rotate around to look at animals in different points
			Vector3 v3 = cam.ScreenToViewportPoint(Input.mousePosition);
			// Yaw follows horizontal drag in viewport units, so dragging across the full screen
			// width changes it by yawSpeed degrees.
			yaw = startYaw + (v3.x - startMousePosition.x) * yawSpeed;
		}

		// Wraps yaw into the range 0 to 360, e.g. -10 becomes 350.
		yaw = Mathf.Repeat(yaw, 360f);
		
		CinemachineTransposer ct = vCam.GetCinemachineComponent<CinemachineTransposer>();

		ct.m_FollowOffset = Quaternion.Euler(0f, yaw, 0f) * camFollowOffset;


		CinemachineGroupComposer cgc = vCam.GetCinemachineComponent<CinemachineGroupComposer>();

		// Damping is zero while dragging so the view follows the mouse at once, and 2 otherwise
		// for smooth following.
		if (rotationMode) {

			ct.m_XDamping = 0f;
			ct.m_YDamping = 0f;
			ct.m_ZDamping = 0f;
			

			cgc.m_HorizontalDamping = 0f;
			cgc.m_VerticalDamping = 0f;


		} else {
			ct.m_XDamping = 2f;
			ct.m_YDamping = 2f;
			ct.m_ZDamping = 2f;
			

			cgc.m_HorizontalDamping = 2f;
			cgc.m_VerticalDamping = 2f;

		}

        // Only while the group holds no tortoises do the movement axes pan the default target, in
        // the camera's flattened frame.
        if (defaultCamTargetIncluded) {
			Vector3 dirForward = cam.transform.forward; dirForward.y = 0f; dirForward.Normalize();
			Quaternion q = Quaternion.LookRotation(dirForward);
			
			float xDir = Input.GetAxis("Horizontal");
			float yDir = Input.GetAxis("Vertical");
			Vector3 moveDir = Vector3.forward * yDir + Vector3.right * xDir;
			defaultCamTarget.Translate(q * (moveDir * camSpeed * Time.deltaTime));
		}

		float maxDist = 1f;

		if (Time.time > nextUpdateTime) {
			// The group's position is read before its members change, so the default target can
			// start where the camera was looking.
			Vector3 lastPos = targetGroup.transform.position;
            nextUpdateTime = Time.time + 0.25f;
            Tortoise.GetAllWalkingAndTheirStackedTortoises(activeTortoises);

            activeTortoisesHashSet.Clear();
            for (int i = 0; i < activeTortoises.Count; i++) {
                Tortoise t = activeTortoises[i];
                activeTortoisesHashSet.Add(t);
                if (!tortoisesInTargetGroup.Contains(t)) {
                    targetGroup.AddMember(t.transform, 1f, 2f * maxDist);
                    tortoisesInTargetGroup.Add(t);
                }
            }

            // Removals are gathered in a list first, because a HashSet can't be changed while it
            // is being enumerated.
            tortoisesToRemove.Clear();

            foreach (var t in tortoisesInTargetGroup) {
                if (!activeTortoisesHashSet.Contains(t)) {
                    tortoisesToRemove.Add(t);
                }
            }

            for (int i = 0; i < tortoisesToRemove.Count; i++) {
                Tortoise t = tortoisesToRemove[i];
                tortoisesInTargetGroup.Remove(t);
                targetGroup.RemoveMember(t.transform);
            }
            

			tortoisesToRemove.Clear();
            activeTortoisesHashSet.Clear();


			// The default target joins with radius 5 only when the group has emptied, and it
			// leaves as soon as any tortoise is back, so it never shares the group with tortoises.
			if (tortoisesInTargetGroup.Count == 0 && !defaultCamTargetIncluded) {
				defaultCamTargetIncluded = true;
				targetGroup.AddMember(defaultCamTarget, 1f, 5f * maxDist);
				defaultCamTarget.position = lastPos;
			} else if (tortoisesInTargetGroup.Count > 0 && defaultCamTargetIncluded) {
				defaultCamTargetIncluded = false;
				targetGroup.RemoveMember(defaultCamTarget);
			}
		}
	}


	/// <summary>
	/// Set while defaultCamTarget is a group member; it gates the panning in Update.
	/// </summary>
	bool defaultCamTargetIncluded;

}
