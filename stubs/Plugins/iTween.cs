// Stand-in for the iTween library: MoveTo moves an object to x / y / z linearly over "time" seconds after "delay".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	private bool hasX, hasY, hasZ;
	private float x, y, z;
	private float time;
	private float delay;
	private float elapsed;
	private bool moving;
	private bool stopped;
	private Vector3 from;
	private Vector3 to;

	// A new move replaces the one running on the target.
	public static void MoveTo(GameObject target, Hashtable args) {
		foreach (iTween running in target.GetComponents<iTween>()) {
			running.stopped = true;
			Destroy(running);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.hasX = args.ContainsKey("x");
		tween.hasY = args.ContainsKey("y");
		tween.hasZ = args.ContainsKey("z");
		if (tween.hasX) tween.x = Convert.ToSingle(args["x"]);
		if (tween.hasY) tween.y = Convert.ToSingle(args["y"]);
		if (tween.hasZ) tween.z = Convert.ToSingle(args["z"]);
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	void Update() {
		if (stopped) return;
		float dt = Time.deltaTime;
		if (delay > 0) {
			delay -= dt;
			if (delay > 0) return;
			// The part of this frame past the delay counts towards the move.
			dt = -delay;
			delay = 0;
		}
		if (!moving) {
			// The move starts from wherever the object is when the delay ends.
			from = transform.position;
			to = new Vector3(hasX ? x : from.x, hasY ? y : from.y, hasZ ? z : from.z);
			moving = true;
		}
		elapsed += dt;
		float t = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
		transform.position = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		if (t >= 1f) {
			stopped = true;
			Destroy(this);
		}
	}
}
