using Bezier;
using System;
using System.Collections;
using UnityEngine;

namespace Runner.Movement
{
    /// <summary>
    /// Moves the body at once and then eases the camera along a Bezier curve to the new eye
    /// position.
    /// </summary>
    public class MantleModule : MonoBehaviour, IInterruptable
    {
        const float HANDLER_RHO = 0.5f;
        const float DURATION_SCALE = 1f;

        public Body body;
        public Transform viewer;
        public float minCrouchHeight;


        public event EventHandler
            BeganMantle,
            FinishedMantle;

        public virtual void StepUp(Vector3 destination)
        {
            // make view persist in original origin
            var viewOrigin = viewer.position;

            // calculate view terminus, taking into account the new player position
            var viewTerminus = destination;
            // Step up target is the ledge top plus crouch height plus eye level.
            viewTerminus.y = destination.y +
                minCrouchHeight +
                body.eyeLevel;

            // re-set player position, but account for character controller skin width
            destination.y += body.characterController.skinWidth;
            body.position = destination;

            // re-position main camera to remain in its original place
            viewer.position = viewOrigin;

            // make view mantle
            StartCoroutine(Mantling(viewOrigin, viewTerminus));

        }
        public virtual void ClimbUp(Vector3 destination)
        {
            // make view persist in original origin
            var viewOrigin = viewer.position;

            // calculate view terminus, taking into account the new player position
            var viewTerminus = destination;
            // Climbing ends at crouch height without eye level, and the camera is not restored, so
            // it starts from wherever moving the body left it.
            viewTerminus.y = destination.y + minCrouchHeight;

            // re-set player position, but account for character controller skin width
            destination.y += body.characterController.skinWidth;
            body.position = destination;

            // make view mantle
            StartCoroutine(Mantling(viewOrigin, viewTerminus));
        }
        public void Cancel()
        {
            StopAllCoroutines();
        }


        protected virtual void OnBeginMantle(EventArgs e)
        {
            BeganMantle?.Invoke(this, e);
        }
        protected virtual void OnFinishedMantle(EventArgs e)
        {
            FinishedMantle?.Invoke(this, e);
        }

        private IEnumerator Mantling(Vector3 viewOrigin, Vector3 viewTerminus)
        {
            OnBeginMantle(EventArgs.Empty);
            
            // dy is the full 3D distance, not only the vertical part.
            var difference = viewTerminus - viewOrigin;
            var dy = difference.magnitude;
            // The start tangent follows the whole move; the end tangent is horizontal, so the view
            // rises first and then levels out.
            var thetaV = 0.5f * difference;
            var thetaH = 0.5f * difference;
            thetaH.y = 0f;
            // Speed is at least 12, so a 3 unit move lasts at most 0.25 s.
            var v0 = Mathf.Max(CONSTANT.SCALAR_SPEED_MANTLED, body.characterController.velocity.magnitude);
            var duration = DURATION_SCALE * (dy / v0);


            ControlPoint
                startPoint = new ControlPoint(viewOrigin, thetaV),
                endPoint = new ControlPoint(viewTerminus, thetaH);
            ControlPointGroup mantleGroup = new ControlPointGroup(startPoint, endPoint);

            // Alpha is never exactly 1, so the final camera position may fall slightly short of
            // the terminus.
            for (float alpha = 0, alphaStep = Time.fixedDeltaTime / duration; alpha < 1; alpha += alphaStep)
            {
                viewer.position = CubicBezier.GetPoint(mantleGroup, alpha);
                yield return new WaitForFixedUpdate();
            }
            OnFinishedMantle(EventArgs.Empty);

        }
    }
}
