/*
 * A mesh list asset whose randomMesh either cycles through the meshes in order or picks one at
 * random.
 */
using UnityEngine;

[CreateAssetMenu]
public class MeshSet : ScriptableObject {

	public Mesh[] meshes;

	public Mesh randomMesh {
		get {
			Mesh m = null;
			if (ordered) {
				m = meshes[nextIndex];
				nextIndex = (nextIndex + 1) % meshes.Length;
			} else {
				m = meshes[Random.Range(0, meshes.Length)];
			}
			return m;
		}
	}
	public bool ordered = true;
	int nextIndex;
}
