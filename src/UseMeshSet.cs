using UnityEngine;

public class UseMeshSet : MonoBehaviour
{
    public MeshSet meshSet;
    [Tooltip("Leave Null if none")]public MeshCollider meshCollider;
    public bool replaceAtInterval;
    public Vector2 replacementInterval = new Vector2(.1f,.2f);
    float nextReplacementTime;
    public MeshFilter meshFilter;
    // Start is called before the first frame update
    void Start()
    {
        ReplaceMesh();
    }

    [ContextMenu("ReplaceMesh")]
    void ReplaceMesh(){
        if (meshFilter!=null)
        {
            Mesh replacementMesh=null;
            // Redraws until the mesh differs from the current one, while the set holds another.
            do{
                replacementMesh = meshSet.randomMesh;
            }while(replacementMesh==meshFilter.sharedMesh && System.Array.Exists(meshSet.meshes, m => m!=replacementMesh));
            meshFilter.sharedMesh = replacementMesh;
            if (meshCollider!=null)
            {
                meshCollider.sharedMesh = replacementMesh;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (replaceAtInterval)
        {
            float currentTime = Time.time;
            // nextReplacementTime starts at zero, so the first swap comes almost at once.
            if (currentTime>nextReplacementTime)
            {
                ReplaceMesh();
                // Defaults give a 0.1 to 0.2 second wait.
                nextReplacementTime = currentTime+Random.Range(replacementInterval.x,replacementInterval.y);
            }
        }
    }
}
