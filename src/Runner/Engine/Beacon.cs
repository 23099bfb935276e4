/*
 * Draws or culls a marker by switching one renderer on or off; it also holds a squared-distance
 * range.
 */
using Cydelor.Rendering;
using UnityEngine;

namespace Runner.Engine
{
    public class Beacon : MonoBehaviour, IRenderable
    {
        public Renderer renderer;
        public float minSqrDistance;
        public float maxSqrDistance;

        public void Draw()
        {
            renderer.enabled = true;
        }

        public void Cull()
        {
            renderer.enabled = false;
        }
    }
}
