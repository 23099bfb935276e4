/*
 * Indexes four inspector-filled clip arrays by clip name when the component wakes, one dictionary
 * per category, and serves lookups by category and name. Awake must run before GetSound, and two
 * clips sharing a name within one array make the dictionary add throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Runner.Media.Audio
{
	public class AudioBank : MonoBehaviour
	{
		public UnityEngine.AudioClip[] systemSounds;
		public UnityEngine.AudioClip[] gameSounds;
		public UnityEngine.AudioClip[] effectsSounds;
		public UnityEngine.AudioClip[] impactSounds;

		protected Dictionary<string, UnityEngine.AudioClip> systemSoundsDictionary;
		protected Dictionary<string, UnityEngine.AudioClip> gameSoundsDictionary;
		protected Dictionary<string, UnityEngine.AudioClip> effectsSoundsDictionary;
		protected Dictionary<string, UnityEngine.AudioClip> impactSoundsDictionary;

		protected virtual void Awake()
		{
			systemSoundsDictionary = CreateDictionary(systemSounds);
			gameSoundsDictionary = CreateDictionary(gameSounds);
			effectsSoundsDictionary = CreateDictionary(effectsSounds);
			impactSoundsDictionary = CreateDictionary(impactSounds);
		}

		public UnityEngine.AudioClip GetSound(AudioCategory audioCategory, string name)
		{
			// Any failed lookup, whether a missing name, a null name or a category with no case,
			// is swallowed here and ends at the KeyNotFoundException below, which names both
			// category and name.
			try
			{
				switch (audioCategory)
				{
					case AudioCategory.System:
						return systemSoundsDictionary[name];
					case AudioCategory.Game:
						return gameSoundsDictionary[name];
					case AudioCategory.Effects:
						return effectsSoundsDictionary[name];
					case AudioCategory.Impact:
						return impactSoundsDictionary[name];
				}
			}
			catch
			{
			}
			throw new KeyNotFoundException($"No AudioClip with category {audioCategory} and name {name}");
		}

		private static Dictionary<string, AudioClip> CreateDictionary(ICollection<AudioClip> audioClips)
		{
			// Capacity is set from the array's count, so the adds that follow need no regrowth.
			Dictionary<string, AudioClip> dictionary = new Dictionary<string, AudioClip>(audioClips.Count);
			foreach (var audioClip in audioClips)
			{
				dictionary.Add(audioClip.name, audioClip);
			}
			return dictionary;
		}
	}
}
