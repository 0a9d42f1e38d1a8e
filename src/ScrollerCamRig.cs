using UnityEngine;

/// <summary>
/// Tab turns the rig 45 degrees about Y; the mouse at the screen edges pans it.
/// </summary>
public class ScrollerCamRig : MonoBehaviour {
	public Camera cam;
	public float scrollRate = 2f;
	Transform camTran;



	// Use this for initialization
	void Start () {
		camTran = cam.transform;
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Tab)) {
			transform.Rotate(0f, 45f, 0f);
		}
		UpdateScrolling();
	}

	void UpdateScrolling() {
		/// Pan the camera based on the mouse being near the screen edges.
		Vector3 vMouse = cam.ScreenToViewportPoint(Input.mousePosition);
		// Flattening forward to the ground plane keeps edge panning level however far the camera
		// is pitched down.
		Vector3 dirForward = camTran.forward; dirForward.y = 0f; dirForward.Normalize();
		Quaternion q = Quaternion.LookRotation(dirForward);

		Vector3 translation = Vector3.zero;
		// Only the outer 2% of the viewport on each side pans, so a corner pans on both axes at
		// once.
		if (vMouse.x < 0.02f) {
			translation += q * Vector3.left;
		} else if (vMouse.x > 0.98f) {
			translation += q * Vector3.right;
		}

		if (vMouse.y < 0.02f) {
			translation += q * Vector3.back;
		} else if (vMouse.y > 0.98f) {
			translation += q * Vector3.forward;
		}

		// Unscaled time keeps panning at the same pace when the game speed is changed.
		transform.Translate(translation * scrollRate * Time.unscaledDeltaTime);

	}
}
