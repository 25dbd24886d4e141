// Stand-in for Unity's Animator and legacy Animation (UnityEngine): the Animator keeps its triggers and bools (a trigger
// stays set until ResetTrigger, as no state machine consumes it); Animation keeps the name of the clip it plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

		public void SetTrigger(string name)
		{
			_parameters[name] = true;
		}

		public void ResetTrigger(string name)
		{
			_parameters[name] = false;
		}

		public void SetBool(string name, bool value)
		{
			_parameters[name] = value;
		}
	}

	public class Animation : Behaviour
	{
		// The clip playing: "" for the default clip, null when stopped.
		private string _playing;

		public bool isPlaying
		{
			get { return _playing != null; }
		}

		public bool Play()
		{
			_playing = "";
			return true;
		}

		public bool Play(string name)
		{
			_playing = name;
			return true;
		}

		public void Stop()
		{
			_playing = null;
		}
	}
}
