/*
 * Crossfades ambience between two audio sources. SetAmbience loads the theme's clip into the idle
 * source, fades the active source out and the idle one in over four seconds, then swaps which
 * source counts as active. Play fades the active source in at the current theme's volume, and Stop
 * fades both sources out. The volumes array is read as urban, uptown, night, so it needs at least
 * three entries. Every entry point stops running fades first, so only the newest fades write the
 * volumes.
 */
using System.Collections;
using UnityEngine;

namespace Runner.Media.Audio
{

	public class AmbienceManager : MonoBehaviour
	{

		public AudioSource audioSourceA;
		public AudioSource audioSourceB;

		public AudioClip ambienceUrban;
		public AudioClip ambienceUptown;
		public AudioClip ambienceNight;
		public Theme theme;
		public float[] volumes;
		/// <summary>
		/// Chooses which source is active; SetAmbience flips it after starting its fades, so
		/// MainAudioSource and NextAudioSource trade roles.
		/// </summary>
		bool mainSourceIsA;

		AudioSource MainAudioSource
		{
			get => mainSourceIsA ? audioSourceA : audioSourceB;
		}

		AudioSource NextAudioSource
		{
			get => mainSourceIsA ? audioSourceB : audioSourceA;
		}

		public void SetAmbience(Theme theme)
		{
			// A theme outside the three cases leaves the idle source's clip unchanged and fades it
			// in at zero volume.
			float nextVolume = 0f;
			switch (theme)
			{
				case Theme.Urban:
					NextAudioSource.clip = ambienceUrban;
					nextVolume = volumes[0];
					break;
				case Theme.Night:
					NextAudioSource.clip = ambienceNight;
					nextVolume = volumes[2];
					break;
				case Theme.Uptown:
					NextAudioSource.clip = ambienceUptown;
					nextVolume = volumes[1];
					break;
			}
			this.theme = theme;
			StopAllCoroutines();
			StartCoroutine(StopFaded(MainAudioSource, 4f));
			StartCoroutine(PlayFaded(NextAudioSource, 4f, nextVolume));
			// The coroutines already hold their sources, so after the flip the source being faded
			// in is the one later Play and Stop calls treat as main.
			mainSourceIsA = !mainSourceIsA;
		}

		public void Play()
		{
			float volume = 0;
			switch (theme)
			{
				case Theme.Urban:
					volume = volumes[0];
					break;
				case Theme.Uptown:
					volume = volumes[1];
					break;
				case Theme.Night:
					volume = volumes[2];
					break;
			}
			StopAllCoroutines();
			StartCoroutine(PlayFaded(MainAudioSource, 1f, volume));
		}

		public void Stop()
		{
			StopAllCoroutines();
			StartCoroutine(StopFaded(MainAudioSource, 0.5f));
			StartCoroutine(StopFaded(NextAudioSource, 0.5f));
		}

		static IEnumerator PlayFaded(AudioSource audioSource, float duration, float volume)
		{
			// With a 0.02 s fixed step and a 4 s fade, alpha rises by 0.005, about 200 fixed
			// updates; the loop exits before alpha reaches 1, so the last volume written is just
			// under the target.
			float alphaStep = Time.fixedDeltaTime / duration;
			audioSource.Play();
			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			for (float alpha = 0f; alpha < 1f; alpha += alphaStep)
			{
				audioSource.volume = alpha * volume;
				yield return wait;
			}
		}

		static IEnumerator StopFaded(AudioSource audioSource, float duration)
		{
			// Fades from the source's current volume, so a fade-out that cuts a fade-in short
			// starts from the partial level.
			float volume = audioSource.volume;
			float alphaStep = Time.fixedDeltaTime / duration;
			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			for (float alpha = 0f; alpha < 1f; alpha += alphaStep)
			{
				audioSource.volume = (1f - alpha) * volume;
				yield return wait;
			}
			audioSource.Stop();
		}
	}
}
