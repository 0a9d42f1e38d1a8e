using UnityEngine;

public class ProcAudioSource {

	/// <summary>
	/// Plays a clip once at a point; the object holding it is destroyed once the clip has played.
	/// </summary>
	public static void Play(AudioClip clip, Vector3 position, float volume, float pitch) {
		GameObject go = new GameObject("ProcAudioSource");
		go.transform.position = position;
		AudioSource audioSource = go.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.pitch = pitch;
		audioSource.Play();
		Object.Destroy(go, clip.length / pitch);
	}
}
