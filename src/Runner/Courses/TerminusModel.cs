/*
 * Shows the exit as open or closed by swapping two renderers. Draw enables the open renderer and
 * hides the closed one, and Cull does the reverse, so exactly one of the two is visible after
 * either call.
 */
using Cydelor.Rendering;
using UnityEngine;

namespace Runner.Courses
{
    public class TerminusModel : Model
    {
        /* Refs */
        public Renderer closedRenderer;
        public Renderer openRenderer;

        /* Methods */
        public override void Draw()
        {
            closedRenderer.enabled = false;
            openRenderer.enabled = true;
        }

        public override void Cull()
        {
            closedRenderer.enabled = true;
            openRenderer.enabled = false;
        }
    }
}
