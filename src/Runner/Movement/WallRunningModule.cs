/*
 * Keeps a wall run going only while the body moves fast enough and a ray toward the wall hits a
 * sticky surface with nearly the same normal. Too slow or non-sticky raises LostGrip. A miss or a
 * changed normal raises ExitedSurface. Only otherwise is a cancel checked.
 */
using System;
using UnityEngine;
using Cydelor;

namespace Runner.Movement
{
	public class WallRunningModule : WallMovementModule
	{
		public float minSpeed;
		public float minVerticalSpeed;
		private const float DOT_NORMALCHANGETHRESHOLD = 0.975f;
		protected float sqrMinSpeed;

		protected override void Awake()
		{
			base.Awake();
			// Squared so Update can compare against sqrMagnitude without a square root.
			sqrMinSpeed = minSpeed * minSpeed;
		}

		protected virtual void Update()
		{
			if (body.characterController.velocity.sqrMagnitude < sqrMinSpeed)
			{
				OnLoseGrip(EventArgs.Empty);
				return;
			}

			// Check collision in current wall run direction
			if (Physics.Raycast(body.position, -Normal, out var hit, reach, collisionMask))
			{
				var stickable = hit.collider.gameObject.layer == CONSTANT.LAYER_SOLID_STICKY;
				if (!stickable)
				{
					OnLoseGrip(EventArgs.Empty);
					return;
				}
				var isSimilarSurface = IsNormalSimilar(hit.normal);
				if (!isSimilarSurface)
				{
					OnExitSurface(EventArgs.Empty);
					return;
				}
			}
			else
			{
				OnExitSurface(EventArgs.Empty);
				return;
			}

			if (IsCancelReady())
			{
				OnCancel(EventArgs.Empty);
			}
		}

		private bool IsNormalSimilar(Vector3 newNormal)
		{
			// For unit normals this allows a tilt of about 13 degrees.
			return Vector3.Dot(newNormal, Normal) >= DOT_NORMALCHANGETHRESHOLD;
		}
	}
}
