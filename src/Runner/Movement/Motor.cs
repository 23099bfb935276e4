using UnityEngine;

namespace Runner.Movement
{
	public class Motor : MonoBehaviour
	{
		public CharacterController characterController;
		public VelocityModule velocityModule;

		/// <summary> If false, does not apply grounding pull. </summary>
		public bool applyGroundingPull;

		/// <summary> Gets a value indicating if any collision flags regarding a side surface are set. </summary>
		public bool CollidingSides
		{
			get { return IsOnInMask(CollisionFlags.Sides, LastCollisionFlagsActual); }
		}

		/// <summary> Gets a value indicating if any collision flags regarding a bottom surface are set. </summary>
		public bool CollidingBelow
		{
			get { return IsOnInMask(CollisionFlags.Below, LastCollisionFlagsActual); }
		}

		/// <summary> Gets the collision flags from the last move. </summary>
		public CollisionFlags LastCollisionFlagsActual { get; protected set; }

		/// <summary> The magical value to apply that measures how much collision to detect ground.  </summary>
		public const float MOVEDELTA_MINIMUM = 0.008f;

		/// <summary> The dot value to initiate vertical response effects. </summary>
		public const float THRESHOLD_DOT_VERTICAL = 0.1f;

		protected virtual void FixedUpdate()
		{
			// Update position
			MoveAuto();
		}

		/// <summary> optional: one-frame ahead simulation of flags for external classes. </summary>
		public virtual void ForceFlagsOn(CollisionFlags flags)
		{
			// ORs in the given flags and never clears any.
			LastCollisionFlagsActual |= flags;
		}

		/// <summary> Regular movement function. </summary>
		protected void MoveAuto()
		{
			var vel = velocityModule.Velocity;
			var moveDelta = vel * Time.fixedDeltaTime;

			if (applyGroundingPull)
			{
				// A small downward push every step keeps the controller touching the ground, so
				// isGrounded and the Below flags stay set on flat ground and slopes.
				moveDelta.y -= MOVEDELTA_MINIMUM;
			}
			// The flags are replaced on every move. Flags added with ForceFlagsOn last only until
			// the next FixedUpdate.
			LastCollisionFlagsActual = characterController.Move(moveDelta);
		}

		/// <summary> Checks if 'flag' is set in 'mask'. </summary>
		protected static bool IsOnInMask(CollisionFlags flag, CollisionFlags mask)
		{
			return (flag & mask) != 0;
		}
	}
}
