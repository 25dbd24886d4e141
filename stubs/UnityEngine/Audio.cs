// Stand-in for Unity's AudioSource (UnityEngine): keeps its clip, loop and volume; Play starts it and Stop ends it, and
// as clips carry no length a clip that does not loop counts as finished ClipSeconds of game time after Play.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public const float ClipSeconds = 1f;

		private bool _playing;

		private float _endTime;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		public bool isPlaying
		{
			get { return _playing && (loop || Time.time < _endTime); }
		}

		public void Play()
		{
			_playing = clip != null;
			_endTime = Time.time + ClipSeconds;
		}

		public void Stop()
		{
			_playing = false;
		}
	}
}
