/*
 * Moves all child objects to the scene root on start, then optionally destroys this object.
 */
using UnityEngine;

public class RemoveAllFromContainer : MonoBehaviour
{
    public bool destroySelfAfterDetach = true;

	// Use this for initialization
	void Start () {
        transform.DetachChildren();

        if(destroySelfAfterDetach)
            Destroy(gameObject);
	}
}
