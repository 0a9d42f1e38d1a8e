/*
 * Spawns count hares at random times within overTime, each at a random point in a horizontal
 * circle of radius around this object, with a random scale and hairDir as its run direction. Each
 * hare has its own delayed coroutine, while another coroutine fires endEvent
 * overTime+extraBufferTime seconds after Start (25 s with the defaults).
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Collections;

public class HareGenerator : MonoBehaviour {
	
	public float radius = 10f;
	public Vector3 hairDir = new Vector3(0f, 0f, -1f);
	public Hare harePrefab;
	public int count = 30;
	public float overTime = 10f;
	public Vector2 hairSizeRange = new Vector2(0.5f, 2f);
	public float extraBufferTime = 15f;
	public List<Hare> hares;
	public UnityEvent endEvent;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < count; i++) {
			StartCoroutine(LaunchHare(overTime * Random.value));
		}
		StartCoroutine(ScheduleEndEvent());	
	}

	IEnumerator ScheduleEndEvent() {
		yield return new WaitForSeconds(overTime + extraBufferTime);
		Debug.Log("Invoke end event");
		endEvent.Invoke();
	}
    
	IEnumerator LaunchHare(float delay) {
		yield return new WaitForSeconds(delay);
		Vector3 pos = transform.position;
		Vector2 r = UnityEngine.Random.insideUnitCircle * radius;
		pos.x += r.x;
		pos.z += r.y;

		Quaternion rot = Quaternion.LookRotation(hairDir);
		
		Hare myHare = Instantiate(harePrefab, pos, rot);
		float randomScale = Random.Range(hairSizeRange.x, hairSizeRange.y);
		myHare.transform.localScale = Vector3.one * randomScale;
		// These values are set before the hare's own Start runs, so its chosen speed comes from
		// the scaled range: a larger hare is heavier, faster and hops higher.
		myHare.rb.mass *= randomScale;
		myHare.speedRange *= randomScale;
		myHare.jumpSpeedRange *= randomScale;

		myHare.runDirection = hairDir;
		hares.Add(myHare);
	}

	// Update is called once per frame
	void Update () {
	}

}
