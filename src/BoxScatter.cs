/*
 * Spawns copies of a prefab around this object's position, each with a random position offset,
 * rotation offset and per-axis scale. The copies are kept in an array so a later run can destroy
 * them. Generate always calls Clear first, so a rerun replaces the set instead of adding to it.
 * Both actions are inspector context menu items, and Start runs Generate only when generateOnStart
 * is set.
 */
using UnityEngine;

public class BoxScatter : MonoBehaviour {
    public int count = 100;
    public Vector3 minPosRange = new Vector3(-100, -5, -100);
    public Vector3 maxPosRange = new Vector3(100, 0, 100);
    public Vector3 rotationRangeMin = Vector3.zero;
    public Vector3 rotationRangeMax = Vector3.zero;
    public Vector3 scaleRangeMin = Vector3.one;
    public Vector3 scaleRangeMax = Vector3.one;
    public float minOverallScale = 1;
    public float maxOverallScale = 1;
    public Transform prefab;
    public bool generateOnStart = false;
    public bool generateAsChildren = false;
    public Transform[] children;

    [ContextMenu("Generate")]
    public void Generate() {
        Clear();
        children = new Transform[count];

        var origin = transform.position;
        for (int i = 0; i < count; ++i) {
            var pos = origin; 
            // Each axis is drawn on its own.
            pos.x += Random.Range(minPosRange.x, maxPosRange.x);
            pos.y += Random.Range(minPosRange.y, maxPosRange.y);
            pos.z += Random.Range(minPosRange.z, maxPosRange.z);

            // The random Euler offset is applied on top of the prefab's own rotation, so with both
            // rotation ranges left at zero every copy keeps the prefab rotation.
            var rot = prefab.rotation * Quaternion.Euler(Random.Range(rotationRangeMin.x, rotationRangeMax.x), Random.Range(rotationRangeMin.y, rotationRangeMax.y), Random.Range(rotationRangeMin.z, rotationRangeMax.z));

            var child = Instantiate(prefab, pos, rot);

            var overall = Random.Range(minOverallScale, maxOverallScale);

            // Each axis is the prefab scale times its own random factor times the shared overall
            // factor; e.g. prefab x 2, axis factor 1.5, overall 2 gives x 6.
            var scale = prefab.localScale;
            scale.x *= Random.Range(scaleRangeMin.x, scaleRangeMax.x) * overall;
            scale.y *= Random.Range(scaleRangeMin.y, scaleRangeMax.y) * overall;
            scale.z *= Random.Range(scaleRangeMin.z, scaleRangeMax.z) * overall;
            child.localScale = scale;

            if (generateAsChildren)
                child.parent = transform;

            children[i] = child;
        }
    }

    [ContextMenu("Clear")]
    public void Clear() {
        // DestroyImmediate is used outside play mode, where Destroy is not allowed.
        if (Application.isPlaying) {
            for (int i = 0; i < children.Length; ++i) {
                var child = children[i];
                if (child != null)
                    Destroy(child.gameObject);
            }
        }
        else {
            for (int i = 0; i < children.Length; ++i) {
                var child = children[i];
                if (child != null)
                    DestroyImmediate(child.gameObject);
            }
        }
        children = new Transform[0];
    }

    void Start() {
        if (generateOnStart)
            Generate();
    }
}
