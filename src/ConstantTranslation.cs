/*
 * Moves the object each frame at a constant, frame-rate independent velocity.
 */
using UnityEngine;

public class ConstantTranslation : MonoBehaviour {
    public Vector3 velocity;

    void Update() {
        transform.Translate(velocity * Time.deltaTime);
    }
}
