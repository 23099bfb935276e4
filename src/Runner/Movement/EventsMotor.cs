/*
 * Extends Motor to turn CharacterController hits into events. For layers in solidLayerMask it
 * fires first-contact, ongoing-contact and release events for sides and below. For other layers it
 * fires only first-contact events. Solid contacts are recorded as bits in CollisionFlagsManual
 * when a hit arrives. FixedUpdate clears a bit and raises the release event once
 * LastCollisionFlagsActual no longer shows that direction. Callers can hold the sides bit through
 * UseManualSidesCollisions. ForceFlagsOn marks a contact as already present so no first-contact
 * event fires for it.
 */
using System;
using UnityEngine;

namespace Runner.Movement
{
    public class EventsMotor : Motor
    {
        /// <summary>
        /// Layers whose hits count as solid and get tracked with contact and release events.
        /// </summary>
        public LayerMask solidLayerMask;

        /// <summary>
        /// While true, FixedUpdate never clears the sides bit.
        /// </summary>
        private bool overrideSidesCollisions;
        /// <summary>
        /// Set when manual sides handling is turned off, so the first FixedUpdate afterwards skips
        /// the sides release check and the sides bit lasts one more step.
        /// </summary>
        private bool ignoreSidesCollisionsForOneFrame;


        public bool UseManualSidesCollisions
        {
            get => overrideSidesCollisions;
            set
            {
                overrideSidesCollisions = value;
                if (value == false)
                {
                    ignoreSidesCollisionsForOneFrame = true;
                }
            }
        }
        public bool CollidingSidesManual
        {
            get => IsOnInMask(CollisionFlags.Sides, CollisionFlagsManual);
        }
        public bool CollidingBelowManual
        {
            get => IsOnInMask(CollisionFlags.Below, CollisionFlagsManual);
        }

        /// <summary>
        /// Solid contacts seen so far. Bits are set by hits or ForceFlagsOn, and Sides and Below
        /// are cleared by FixedUpdate.
        /// </summary>
        public CollisionFlags CollisionFlagsManual { get; private set; }
        public ControllerColliderHit RecentHit { get; private set; }


        protected override void FixedUpdate()
        {
            // The base step runs first, and the checks below read LastCollisionFlagsActual as it
            // stands afterwards.
            base.FixedUpdate();

            if (ignoreSidesCollisionsForOneFrame)
            {
                ignoreSidesCollisionsForOneFrame = false; 
            }
            else if (!UseManualSidesCollisions)
            {
                // If CollisionFlagsManual holds Sides and Below but LastCollisionFlagsActual holds
                // only Below, Sides is cleared and UncollidedSidesSolid fires once. Next step
                // CollidingSidesManual is false, so it does not repeat.
                if (!IsOnInMask(CollisionFlags.Sides, LastCollisionFlagsActual))
                {
                    if (CollidingSidesManual)
                    {
                        CollisionFlagsManual &= ~CollisionFlags.Sides;
                        OnUncollideSidesSolid(EventArgs.Empty);
                    }
                }
            }
            // The below release check runs every step, regardless of manual sides handling.
            if (!IsOnInMask(CollisionFlags.Below, LastCollisionFlagsActual))
            {
                if (CollidingBelowManual)
                {
                    CollisionFlagsManual &= ~CollisionFlags.Below;
                    OnUncollideBelowSolid(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Unity calls this during CharacterController.Move for each collider hit, so several calls
        /// per move are possible.
        /// </summary>
        protected virtual void OnControllerColliderHit(ControllerColliderHit hit)
        {            
            this.RecentHit = hit;
            var collisionFlag = ClassifyHit(hit);
            
            // solid collision
            if (Utility.BitTest(solidLayerMask, hit.collider.gameObject.layer))
            {
                // event is being fired off for the first time
                if (IsPositiveEdge(collisionFlag, CollisionFlagsManual))
                {
                    // Setting the bit makes later solid hits in the same direction raise the
                    // ongoing event instead.
                    CollisionFlagsManual |= collisionFlag;
                    // Hits classified as Above set their bit but match no case, so they raise no
                    // event.
                    switch (collisionFlag)
                    {
                        case CollisionFlags.Sides:
                            OnCollideSidesSolid(EventArgs.Empty);
                            break;
                        case CollisionFlags.Below:
                            OnCollideBelowSolid(EventArgs.Empty);
                            break;
                    }
                }
                else // in subsequent frames
                {
                    switch (collisionFlag)
                    {
                        case CollisionFlags.Sides:
                            OnCollidingSidesSolid(EventArgs.Empty);
                            break;
                        case CollisionFlags.Below:
                            OnCollidingBelowSolid(EventArgs.Empty);
                            break;
                    }
                }
                return;
            }
            
            // fire soft collision event(s)
            if (IsPositiveEdge(collisionFlag, LastCollisionFlagsActual))
            {
                // Soft contacts keep no bit of their own. The first-contact event fires whenever
                // the direction is absent from LastCollisionFlagsActual.
                switch (collisionFlag)
                {
                    case CollisionFlags.Sides:
                        OnCollideSidesSoft(EventArgs.Empty);
                        break;
                    case CollisionFlags.Below:
                        OnCollideBelowSoft(EventArgs.Empty);
                        break;
                }
            }            
        }

        public override void ForceFlagsOn(CollisionFlags flags)
        {
            base.ForceFlagsOn(flags);
            // Also marking the manual flags makes the next solid hit in these directions count as
            // ongoing, not first contact.
            CollisionFlagsManual |= flags;
        }


        public event EventHandler
            CollidedSidesSoft,
            CollidedBelowSoft,

            CollidedSidesSolid,
            CollidingSidesSolid,
            UncollidedSidesSolid,

            CollidedBelowSolid,
            CollidingBelowSolid,
            UncollidedBelowSolid;

        protected virtual void OnCollideSidesSoft(EventArgs e)
        {
            CollidedSidesSoft?.Invoke(this, e);
        }
        protected virtual void OnCollideBelowSoft(EventArgs e)
        {
            CollidedBelowSoft?.Invoke(this, e);
        }
        protected virtual void OnCollideSidesSolid(EventArgs e)
        {
            CollidedSidesSolid?.Invoke(this, e);
        }
        protected virtual void OnCollidingSidesSolid(EventArgs e)
        {
            CollidingSidesSolid?.Invoke(this, e);
        }
        protected virtual void OnUncollideSidesSolid(EventArgs e)
        {
            UncollidedSidesSolid?.Invoke(this, e);
        }
        protected virtual void OnCollideBelowSolid(EventArgs e)
        {
            CollidedBelowSolid?.Invoke(this, e);
        }
        protected virtual void OnCollidingBelowSolid(EventArgs e)
        {
            CollidingBelowSolid?.Invoke(this, e);
        }
        protected virtual void OnUncollideBelowSolid(EventArgs e)
        {
            UncollidedBelowSolid?.Invoke(this, e);
        }
    
        /// <summary>
        /// True when the flag's bit is not already set in previousFlags, as tested by IsOnInMask.
        /// </summary>
        private bool IsPositiveEdge(CollisionFlags flag, CollisionFlags previousFlags)
        {
            if (IsOnInMask(flag, previousFlags))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// A normal pointing up past the vertical threshold is ground, one pointing down below -0.1
        /// is ceiling, and anything between counts as a side.
        /// </summary>
        private static CollisionFlags ClassifyHit(ControllerColliderHit hit)
        {
            if (hit.normal.y > THRESHOLD_DOT_VERTICAL)
            {
                return CollisionFlags.Below;
            }
            else if (hit.normal.y < -0.1f)
            {
                return CollisionFlags.Above;
            }
            return CollisionFlags.Sides;
        }
    }
}
