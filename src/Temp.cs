/*
 * Moves this object in endless hops around the waypoints loop. Each hop's peak height and its
 * duration in seconds both equal half the distance to the target. Start launches the first hop,
 * and each finished hop starts the next one.
 */
using UnityEngine;
using System.Collections;

public class Temp : MonoBehaviour {
	public int index;
	public Transform[] waypoints;
	bool hopping;
	public float hopHeight = 1.25f;

	// Use this for initialization
	void Start () {
		hopHeight = Vector3.Distance(transform.position, waypoints[index].position)/2;
		StartCoroutine(Hop(waypoints[index].position, hopHeight));
	}

	IEnumerator Hop(Vector3 dest, float time) {
		// The hopping flag makes any overlapping call exit at once.
		if(hopping) yield break;
		hopping = true;

		Vector3 startPos = transform.position;

		float timer = 0f;
		while(timer <= 1f) {
			float height = Mathf.Sin(Mathf.PI * timer) * hopHeight;
			transform.position = Vector3.Lerp(startPos, dest, timer) + Vector3.up * height;
			// For example, a distance of 4 gives time 2, so the timer reaches 1 after about 2
			// seconds.
			timer += Time.deltaTime / time;

			yield return null;
		}
		// This snaps to the exact target, since the timer usually passes 1.
		transform.position = dest;

		hopping = false;

		index++;
		if(index == waypoints.Length) {
			index = 0;
		}
		hopHeight = Vector3.Distance(transform.position, waypoints[index].position)/2;
		// This runs after hopping is cleared, so the chained hop passes the guard.
		StartCoroutine(Hop(waypoints[index].position, hopHeight));
	}
}
