// Stand-in for the engine's legacy Animation, AnimationState, AnimationClip and WrapMode: named clips with a length that play, cross-fade (no blending), advance and stop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public enum WrapMode {
		Once,
		Loop
	}

	/// <summary>
	/// A clip is only a name, a length in seconds and a wrap mode; there are no curves.
	/// </summary>
	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode = WrapMode.Once;

		public AnimationClip(string name, float length, WrapMode wrapMode) {
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}
	}

	/// <summary>
	/// One clip's playback on one Animation. An Object (a tracked reference in the engine), so
	/// `if (animation["x"])` is false for a missing clip.
	/// </summary>
	public class AnimationState : Object {
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
		public bool enabled;

		internal AnimationState(AnimationClip clip, string name) {
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public float length { get { return clip.length; } }

		public float normalizedTime {
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		/// <summary>
		/// Moves time by dt times speed; past either end a Once clip stops and rewinds, a Loop clip
		/// wraps.
		/// </summary>
		internal void Advance(float dt) {
			float step = dt * speed;
			time += step;
			switch (wrapMode) {
				case WrapMode.Loop:
					if (length > 0f) {
						time %= length;
						if (time < 0f) {
							time += length;
						}
					}
					break;
				default:
					if ((step > 0f && time >= length) || (step < 0f && time <= 0f)) {
						enabled = false;
						time = 0f;
					}
					break;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable, ICopyHook {
		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in states) {
					if (s.name == name) {
						return s;
					}
				}
				return null;
			}
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in states) {
					if (s.enabled) {
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		/// <summary>Plays the default clip, or the first one added.</summary>
		public bool Play() {
			if (clip != null && this[clip.name] != null) {
				return Play(clip.name);
			}
			return states.Count > 0 && Play(states[0].name);
		}

		/// <summary>
		/// Starts the clip and stops (and rewinds) the others. A clip already playing keeps its time,
		/// as in the engine; a stopped one starts from its time, which is 0 unless set since it stopped.
		/// </summary>
		public bool Play(string name) {
			AnimationState state = this[name];
			if (state == null) {
				return false;
			}
			foreach (AnimationState s in states) {
				if (s != state && s.enabled) {
					s.enabled = false;
					s.time = 0f;
				}
			}
			state.enabled = true;
			return true;
		}

		/// <summary>No blending here: the same as Play(name).</summary>
		public void CrossFade(string name) {
			Play(name);
		}

		public void Stop() {
			foreach (AnimationState s in states) {
				s.enabled = false;
				s.time = 0f;
			}
		}

		public AnimationClip GetClip(string name) {
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		/// <summary>Adds a clip under a name, replacing a state of the same name.</summary>
		public void AddClip(AnimationClip clip, string newName) {
			AnimationState old = this[newName];
			AnimationState state = new AnimationState(clip, newName);
			if (old != null) {
				states[states.IndexOf(old)] = state;
			} else {
				states.Add(state);
			}
		}

		public IEnumerator GetEnumerator() {
			return states.ToArray().GetEnumerator();
		}

		internal void Tick(float dt) {
			foreach (AnimationState s in states) {
				if (s.enabled) {
					s.Advance(dt);
				}
			}
		}

		void ICopyHook.AfterCopy(Component original) {
			states = new List<AnimationState>();
			foreach (AnimationState s in ((Animation)original).states) {
				states.Add(new AnimationState(s.clip, s.name));
			}
		}
	}
}
