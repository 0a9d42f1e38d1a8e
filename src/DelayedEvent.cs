/*
 * Invokes the assigned events a set delay after each enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class DelayedEvent : MonoBehaviour
{	
	public float delay = 1f;
	public bool resetCoroutines = true;

	[SerializeField] public UnityEvent events;

	void Start()
	{
		
	}

	void OnEnable()
	{
		// When set, re-enabling restarts the timer instead of queuing another invocation.
		if (resetCoroutines)
		{
			StopAllCoroutines();
		}
		StartCoroutine(RunEventsAfterDelay(delay));
	}

	private IEnumerator RunEventsAfterDelay (float delay)
	{
		yield return new WaitForSeconds(delay);
		events.Invoke();
	}
}
