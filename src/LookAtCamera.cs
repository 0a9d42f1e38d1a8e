using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private Transform camTran;

	// Use this for initialization
	void Start ()
	{
	    // Camera.main is read once, so a camera swapped in later won't be followed.
	    camTran = Camera.main.transform;
	}

	// Update is called once per frame
	void Update () {
	    transform.LookAt(camTran);
	}
}
