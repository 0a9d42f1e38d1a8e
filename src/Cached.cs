/*
 * Maps each GameObject name to its object while that object is enabled, so other code can find it
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cached : MonoBehaviour {
    static public Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    public void OnEnable() {
        // A later-enabled object with the same name overwrites the earlier entry.
        if (cache.ContainsKey(gameObject.name))
            cache[gameObject.name] = gameObject;
        else
            cache.Add(gameObject.name, gameObject);
    }

    public void OnDisable() {
        // An entry is removed only while it still points to this object, so a same-named object
        // registered later stays in place.
        if (cache.ContainsKey(gameObject.name) && cache[gameObject.name] == gameObject)
            cache.Remove(gameObject.name);
    }

    public static GameObject Find(string key) {
        if (cache.ContainsKey(key)) {
            return cache[key];
        }
        return null;
    }

    public static Transform FindTransform(string key) {
        var go = Find(key);
        if (go == null)
            return null;
        return go.transform;
    }
}
