// Stand-in for Unity's ParticleSystem: no particles, only whether it plays and emits.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		/// <summary>
		/// Ignored, unlike Unity's emission switch.
		/// </summary>
		public bool enableEmission = true;
		bool playing;
		float playStart;

		// a non-looping system ends once its duration of game time has passed
		public bool isPlaying { get { return playing && (loop || Time.time - playStart < duration); } }

		public void Play()
		{
			playing = true;
			playStart = Time.time;
		}

		public void Stop() { playing = false; }
	}
}
