/*
 * Treats a Vector2 as a min/max range for a random float, and flattens vectors onto the horizontal
 * plane.
 */
using UnityEngine;

public static class ExtensionMethods {
    public static float Random(this Vector2 value) {
        return UnityEngine.Random.Range(value.x, value.y);
    }
    public static Vector3 FlattenYAndNormalize(this Vector3 value) {
        value.y = 0;
        value.Normalize();
        return value;
    }
}
