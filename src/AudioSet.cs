/*
 * Holds a list of audio clips and returns a random one.
 */
using UnityEngine;
[CreateAssetMenu]
public class AudioSet : ScriptableObject {
    public AudioClip[] clips;
    public AudioClip randomClip { get { return clips[Random.Range(0, clips.Length)]; } }
}
