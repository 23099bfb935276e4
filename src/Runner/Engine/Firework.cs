/*
 * Detonate clears the particle system before playing it, so a firework can fire again while its
 * previous burst is still showing, and each detonation plays the explosion sound.
 */
using Runner.Media.Audio;
using UnityEngine;

namespace Runner.Engine
{
    public class Firework : MonoBehaviour
    {
        public ParticleSystem particleSystem;

        public void Detonate()
        {
            particleSystem.Clear();
            particleSystem.Play();
            Global.audioHelper.Play(AudioCategory.Effects, "Explode");
        }
    }
}
