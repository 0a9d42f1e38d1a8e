using UnityEngine;

public class HareEndTrigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter(Collider c) {
		Rigidbody rb = c.attachedRigidbody;
		if (rb == null) {
			return;
		}
		
		// Deactivating first removes the object from play at once, since Destroy only takes effect
		// at the end of the frame.
		rb.gameObject.SetActive(false);
		Debug.Log("Destroy " + rb.gameObject.name);
	 	Destroy(rb.gameObject);
	}
}
