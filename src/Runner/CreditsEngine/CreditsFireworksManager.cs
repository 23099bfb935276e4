/*
 * Fires bursts from a fixed pool of fireworks at random points inside a sphere. Detonate fires
 * five to eight with one random delay for the whole burst, and DetonateAll fires as many as the
 * pool holds, 0.15 s apart. Both walk the pool round-robin through a shared index, so each burst
 * continues where the last one stopped.
 */
using System.Collections;
using Runner.Engine;
using UnityEngine;

namespace Runner.CreditsEngine
{
    public class CreditsFireworksManager : MonoBehaviour
    {
        public Firework[] fireworks;
        public float fireworkMinDelay;
        public float fireworkMaxDelay;
        public Vector3 blastOrigin;
        public float blastRadius;
        private int fireworkIndex;

        /* Messages */
        protected virtual void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(blastOrigin, blastRadius);
        }

        /* Methods */
        public virtual void Detonate()
        {
            // The integer overload of Random.Range excludes its upper bound, hence 8 + 1 so that 8
            // can be chosen.
            var count = UnityEngine.Random.Range(5, 8 + 1);
            var delay = UnityEngine.Random.Range(fireworkMinDelay, fireworkMaxDelay);
            StartCoroutine(DetonateBurst(count, delay));
        }

        public virtual void DetonateAll()
        {
            var count = fireworks.Length;
            const float delay = 0.15f;
            StartCoroutine(DetonateBurst(count, delay));
        }

        private IEnumerator DetonateBurst(int count, float delay)
        {
            for (var i = 0; i < count; i++)
            {
                var detonationPosition = blastOrigin + blastRadius * UnityEngine.Random.insideUnitSphere;
                var firework = fireworks[fireworkIndex];
                firework.transform.position = detonationPosition;
                firework.Detonate();

                // Wraps the index, so a pool of 4 at index 3 goes back to 0. Overlapping bursts
                // advance the same index.
                fireworkIndex = ((fireworkIndex + 1) % fireworks.Length);
                yield return new WaitForSecondsRealtime(delay);
            }
        }
    }
}
