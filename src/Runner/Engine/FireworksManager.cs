/*
 * Fires every firework once, in array order: after a one-second realtime delay, then 0.75 s after
 * each one. Four fireworks take about 1 + 4 × 0.75 = 4 s.
 */
using System.Collections;
using UnityEngine;

namespace Runner.Engine
{
    public class FireworksManager : MonoBehaviour
    {
        public Firework[] fireworks;
        private const float DURATION_DELAY_INITIAL = 1f;
        private const float DURATION_DELAY = 0.75f;

        /* Methods */
        public void Launch()
        {
            StartCoroutine(Launching());
        }

        private IEnumerator Launching()
        {
            yield return new WaitForSecondsRealtime(DURATION_DELAY_INITIAL);
            foreach (Firework firework in fireworks)
            {
                firework.Detonate();
                yield return new WaitForSecondsRealtime(DURATION_DELAY);
            }
        }
    }
}
