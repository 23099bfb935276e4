/*
 * Plays theme music through one audio source. SetStyle picks the clip for a theme, Play starts or
 * resumes at full volume, and Stop with a duration fades out in fixed steps before stopping. Play
 * and the fading Stop both cancel running coroutines, so only one fade is active at a time.
 */
using System.Collections;
using UnityEngine;

namespace Runner.Media.Audio
{
    public class MusicManager : MonoBehaviour
    {
        public AudioSource audioSource;
        public float maxVolume;
        public AudioClip[] musics;
        public Theme theme;

        /* Methods */
        public void SetStyle(Theme theme)
        {
            // Picking the same theme again leaves the clip untouched. A theme with no case below
            // is recorded without changing the clip.
            if (theme == this.theme)
            {
                return;
            }

            this.theme = theme;
            switch (theme)
            {
                case Theme.Urban:
                    audioSource.clip = musics[0];
                    break;
                case Theme.Uptown:
                    audioSource.clip = musics[1];
                    break;
                case Theme.Night:
                    audioSource.clip = musics[2];
                    break;
            }
        }

        public void Play()
        {
            // Calling Play while already playing does not restart the clip; a fade-out in
            // progress is cancelled and the volume restored.
            StopAllCoroutines();
            audioSource.volume = maxVolume;
            if (audioSource.isPlaying) return;

            audioSource.Play();
        }

        public void Stop()
        {
            audioSource.Stop();
        }

        public void Stop(float fadeOutDuration)
        {
            StopAllCoroutines();
            StartCoroutine(Stopping(fadeOutDuration));
        }

        private IEnumerator Stopping(float duration)
        {
            // Volume falls linearly once per fixed step. For example, a fixedDeltaTime of 0.02
            // over 5 s gives a step of 0.004, about 250 steps. A zero duration makes the step
            // infinite, so the loop runs once and then stops the source.
            var alphaStep = Time.fixedDeltaTime / duration;
            for (float alpha = 0f; alpha < 1f; alpha += alphaStep)
            {
                audioSource.volume = (1 - alpha) * maxVolume;
                yield return new WaitForFixedUpdate();
            }
            audioSource.Stop();
        }
    }
}
