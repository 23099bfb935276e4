/*
 * Base for moving along a wall: it stores the wall normal and feeds it to VelocityModule, which
 * projects horizontal motion onto it. Deactivate restores an upward normal. Subclasses call
 * IsCancelReady each frame, which requires a look-away request to persist through a ConfirmTimer
 * before reporting true.
 */
using System;
using UnityEngine;
using Cydelor;

namespace Runner.Movement
{
	public class WallMovementModule : MonoBehaviour
	{
		public Body body;
		public Motor motor;
		public VelocityModule velocityModule;
		[Range(0.0f, 90.0f)]
		public float facingNormalAngle;
		public bool isFacingSurface;
		public LayerMask collisionMask;
		public float reach;
		public float cancelConfirmDuration;
		private ConfirmTimer cancelConfirmTimer;
		[Range(0.0f, 90.0f)]
		public float deadAngle;
		private Vector3 normal;
		private Vector3 lastVision;
		protected float facingDotThreshold;
		protected float deadDotThreshold;

		public Vector3 Normal
		{
			get { return normal; }
			set
			{
				normal = value;
				velocityModule.surfaceNormal = normal;
			}
		}

		protected virtual void Awake()
		{
			facingDotThreshold = Mathf.Cos(facingNormalAngle * Mathf.Deg2Rad);
			deadDotThreshold = Mathf.Cos(deadAngle * Mathf.Deg2Rad);
			cancelConfirmTimer = new ConfirmTimer(cancelConfirmDuration);
		}

		public virtual void Activate()
		{
			enabled = true;
			cancelConfirmTimer.Clear();
		}

		public virtual void Deactivate()
		{
			enabled = false;
			velocityModule.surfaceNormal = Vector3.up;
		}

		public event EventHandler ExitedSurface;
		public event EventHandler LostGrip;
		public event EventHandler Cancelled;

		protected virtual void OnExitSurface(EventArgs e)
		{
			ExitedSurface?.Invoke(this, e);
		}
		protected virtual void OnLoseGrip(EventArgs e)
		{
			LostGrip?.Invoke(this, e);
		}
		protected virtual void OnCancel(EventArgs e)
		{
			Cancelled?.Invoke(this, e);
		}

		/// <summary> <IsRequestingCancel> returns when there is an intent to cancel by measuring the input direction. </summary>
		protected bool IsRequestingCancel()
		{
			// Look direction is at dead angle
			var vision = Utility.ProjectOnFloor(body.Vision);
			var surface = Utility.ProjectOnFloor(normal);

			// Below the cosine of facingNormalAngle counts as facing the wall; with 60 degrees, a
			// dot of 0.4 is facing and 0.7 is not.
			if (Vector3.Dot(vision, surface) < facingDotThreshold)
			{
				isFacingSurface = true;
				return false;
			}
			else
			{
				float diff;
				if (isFacingSurface)
				{
					// The first call after turning away skips the dead-angle check, since there is
					// no earlier look to compare with.
					diff = 1.0f;
				}
				else
				{
					diff = Vector3.Dot(body.Vision, lastVision);
				}

				lastVision = body.Vision;
				isFacingSurface = false;
				// A look that changed more than deadAngle since the last call is treated as still
				// turning, not as a request.
				if (diff < deadDotThreshold)
				{
					return false;
				}
			}

			return true;
		}

		protected bool IsCancelReady()
		{
			if (IsRequestingCancel())
			{
				// The first request arms the timer, later ones return true once it is Ready, and
				// any call without a request clears it.
				if (!cancelConfirmTimer.ConfirmPending)
				{
					cancelConfirmTimer.SetAcceptTimeAuto();
				}
				else if (cancelConfirmTimer.Ready)
				{
					return true;
				}
			}
			else
			{
				cancelConfirmTimer.Clear();
			}

			return false;
		}
	}
}
