// Stand-in for UnityEngine.AudioSource: no sound is made headless; the source keeps its settings and play state.
namespace UnityEngine
{
	/// <summary>
	/// Makes no sound and time never advances, so isPlaying stays true until Pause or Stop, unlike
	/// Unity, where a non-looping clip ends.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		bool m_paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public float spatialBlend { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			m_paused = false;
			time = 0f;
		}

		public void Pause()
		{
			if (isPlaying) {
				isPlaying = false;
				m_paused = true;
			}
		}

		public void UnPause()
		{
			if (m_paused) {
				isPlaying = true;
				m_paused = false;
			}
		}

		public void Stop()
		{
			isPlaying = false;
			m_paused = false;
			time = 0f;
		}
	}
}
