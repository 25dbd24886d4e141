// Stand-in for Unity's audio mixer (UnityEngine.Audio): AudioMixer keeps the exposed parameters the code sets, and
// since the mixer asset is absent its groups are made by name the first time they are asked for.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private Dictionary<string, float> _parameters = new Dictionary<string, float>();

		private Dictionary<string, AudioMixerGroup> _groups = new Dictionary<string, AudioMixerGroup>();

		public bool SetFloat(string name, float value)
		{
			_parameters[name] = value;
			return true;
		}

		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			AudioMixerGroup group;
			if (!_groups.TryGetValue(subPath, out group))
			{
				group = new AudioMixerGroup { name = subPath, audioMixer = this };
				_groups[subPath] = group;
			}

			return new[] { group };
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}
}
