/*
 * Plays a named clip by looking it up in the bank and handing it to the manager, at full volume
 * unless a volume is given.
 */
using UnityEngine;

namespace Runner.Media.Audio
{
	public class AudioHelper : MonoBehaviour
	{
		public AudioManager audioManager;
		public AudioBank audioBank;

		public void Play(AudioCategory category, string name)
		{
			Play(category, name, 1f);
		}

		public void Play(AudioCategory category, string name, float volume)
		{
			// A name the bank lacks throws here, before anything plays.
			AudioClip sound = audioBank.GetSound(category, name);
			audioManager.PlaySound(sound, volume);
		}
	}
}
