/*
 * Keeps a cloud layer under the player. Every refreshInterval seconds it snaps the layer to the
 * grid point nearest the player's horizontal position, at height zero. Draw and Cull switch its
 * renderer.
 */
using Cydelor.Rendering;
using UnityEngine;

namespace Runner.Engine
{
    public class CloudManager : MonoBehaviour
    {
        public Transform cloudTransform;
        public float gridSize;
        public float refreshInterval;
        public Renderer renderer;

        /* Messages */
        protected virtual void Start()
        {
            // Reposition is invoked by name, and its first call comes after one interval.
            InvokeRepeating("Reposition", refreshInterval, refreshInterval);
        }

        /* Methods */
        public void Draw()
        {
            renderer.enabled = true;
        }

        public void Cull()
        {
            renderer.enabled = false;
        }

        private void Reposition()
        {
            var playerPosition = Global.mainPlayer.body.position;
            // Each axis is rounded to the nearest multiple of gridSize. For example, with a grid
            // size of 100, x = 149 becomes 100.
            var position = new Vector3
            {
                x = Mathf.Round(playerPosition.x / gridSize) * gridSize,
                y = 0f,
                z = Mathf.Round(playerPosition.z / gridSize) * gridSize
            };
            cloudTransform.position = position;
        }
    }
}
