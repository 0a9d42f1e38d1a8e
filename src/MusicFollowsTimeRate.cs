/*
 * Eases the audio pitch toward the current time scale.
 */
using UnityEngine;

public class MusicFollowsTimeRate : MonoBehaviour
{
    public AudioSource audioSource;
    private const float lerpRate = 5f;

	void Start ()
	{
	    
	}

    void Update ()
	{
	    // Unscaled delta time keeps the easing moving even when the time scale is zero.
	    audioSource.pitch = Mathf.Lerp(audioSource.pitch, Time.timeScale, Time.unscaledDeltaTime * lerpRate);
	}
}
