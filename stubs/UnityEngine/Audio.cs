// Stand-in for the engine's AudioSource and AudioClip: no sound, only what is set and whether it plays.
namespace UnityEngine {

	/// <summary>A clip is only a name.</summary>
	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	/// <summary>
	/// Play sets isPlaying and Stop clears it; nothing stops on its own and nothing plays on awake.
	/// </summary>
	public class AudioSource : Behaviour, ICopyHook {
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake = true;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() {
			playing = true;
		}

		public void Stop() {
			playing = false;
		}

		void ICopyHook.AfterCopy(Component original) {
			playing = false;
		}
	}
}
