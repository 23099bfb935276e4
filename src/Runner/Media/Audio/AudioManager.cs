/*
 * Keeps a fixed pool of audio sources, created as children at wake, and plays each sound on the
 * least recently used one by taking the list's head, restarting it with the new clip and moving it
 * to the tail.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Runner.Media.Audio
{

	public class AudioManager : MonoBehaviour
	{
		public int audioSourceCapacity;

		protected LinkedList<AudioSource> audioSources;

		protected virtual void Awake()
		{
			this.audioSources = new LinkedList<AudioSource>();
			for (int i = 0; i < audioSourceCapacity; i++)
			{
				var go = new GameObject("Audio Source");
				go.transform.SetParent(this.transform);
				var audioSource = go.AddComponent<AudioSource>();
				audioSources.AddLast(audioSource);
			}
		}

		public virtual void PlaySound(AudioClip clip, float volume)
		{
			if (!Global.optionsManager.UseSounds)
			{
				return;
			}

			var cursor = audioSources.First;
			audioSources.RemoveFirst();
			var audioSource = cursor.Value;
			// Once more sounds overlap than the pool holds, this cuts off the oldest one still
			// playing.
			audioSource.Stop();
			audioSource.clip = clip;
			audioSource.volume = volume;
			audioSource.Play();
			audioSources.AddLast(cursor);
		}
	}
}
