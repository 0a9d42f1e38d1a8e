using UnityEngine;

public class ConstantRotator : MonoBehaviour
{
    public Vector3 angularVelocity;

	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Multiplying on the right turns about local axes. angularVelocity is in degrees per
        // second.
        transform.rotation = transform.rotation * Quaternion.Euler(angularVelocity * Time.deltaTime);
	}
}
