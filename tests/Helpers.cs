using UnityEngine;
using Xunit;

/// <summary>
/// What the tests share: a tap on a button, a box on the track, and a check that two points are
/// close.
/// </summary>
static class Helpers {

	/// <summary>A tap as NGUI delivers it: press, a frame, release, a frame; a hidden button gets neither.</summary>
	internal static void Press(ACInputButton button) {
		button.gameObject.SendMessage("OnPress", true);
		Host.Step();
		button.gameObject.SendMessage("OnPress", false);
		Host.Step();
	}

	/// <summary>
	/// A box collider at a point, as a level's designer would place one: by default a trigger
	/// across the track.
	/// </summary>
	internal static GameObject Box(string name, Vector3 at, float width = 20, float length = 2, bool trigger = true) {
		GameObject box = new GameObject(name);
		box.transform.position = at;
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.isTrigger = trigger;
		collider.size = new Vector3(width, 4, length);
		return box;
	}

	internal static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) {
		Assert.True((expected - actual).magnitude < within, "expected " + expected + ", was " + actual);
	}
}
