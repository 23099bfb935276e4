/*
 * Decides whether a ledge point can be stepped onto or climbed from the heading, vertical speed
 * and grounding, then announces the result. TestLedge turns the point into an offset from the body
 * and TestMantle classifies it. On Step or Climb the point is stored as Destination before
 * DetectedStep or DetectedLedge fires, so handlers can read it. Awake must run first because it
 * derives the angle thresholds every test uses.
 */
using System;
using UnityEngine;

namespace Runner.Movement
{
	public class LedgeTester : MonoBehaviour
	{
		public Body body;
		public VelocityModule velocityModule;
		public float fallSpeedThreshold;
		[Range(0.0f, 90.0f)]
		public float normalAngleDefault;
		public float stepReach;
		public float maxClimbY;
		public float kappa;
		public float climbAirborneReach;
		private float dotThresholdDefault;
		private float dotPenalty;

		private Vector3 destination;
		/// <summary>
		/// Result of the latest test, None included; Destination is only overwritten on Step or
		/// Climb, so after None it keeps the previous point.
		/// </summary>
		private MantleType mantleType;

		protected virtual void Awake()
		{
			// Negated cosine: a normalAngleDefault of 60 gives -0.5, so the heading must point
			// into the surface within 60 degrees of its reversed normal.
			dotThresholdDefault = -Mathf.Cos(normalAngleDefault * Mathf.Deg2Rad);
			// For 60 degrees this is -0.5, so the threshold goes from -0.5 at rest to -1.0 when
			// vnorm reaches 1.
			dotPenalty = -(1.0f - Mathf.Abs(dotThresholdDefault));
		}

		public Vector3 Destination
		{
			get { return destination; }
		}
		public MantleType MantleType
		{
			get { return mantleType; }
		}

		public void TestLedge(Vector3 ledgePosition, Vector3 normal)
		{
			var delta = ledgePosition - body.position;
			mantleType = TestMantle(delta, normal);
			switch (mantleType)
			{
				case MantleType.Step:
					destination = ledgePosition;
					OnDetectStep(EventArgs.Empty);
					break;
				case MantleType.Climb:
					destination = ledgePosition;
					OnDetectLedge(EventArgs.Empty);
					break;
			}
		}

		/// <summary> Tests if the passed delta is reachable. Uses velocityModule to determine reach. </summary>
		private MantleType TestMantle(Vector3 delta, Vector3 normal)
		{
			DebugDrawGuides(delta, normal);

			// Calculate bounds
			// Ensure ledge is above feet and perching angle is below normalThreshold
			if (delta.y <= 0.0f)
				return MantleType.None;

			// Vertical speed as a fraction of fallSpeedThreshold, clamped to 0..1; a threshold of
			// -10 and velocity.y of -5 give 0.5.
			var vnorm = Mathf.Abs(body.characterController.velocity.y / fallSpeedThreshold);
			vnorm = Mathf.Clamp01(vnorm);
			var vinverse = 1.0f - vnorm;

			var dotThreshold = dotThresholdDefault + vnorm * dotPenalty;
			// With vnorm 0.5 and the 60 degree example, the dot must be below -0.75 to go on.
			if (Vector3.Dot(velocityModule.VirtualHorizontalDirection, normal) >= dotThreshold)
				return MantleType.None;

			// Distance from the body to the ledge measured along the reversed surface normal.
			var toleranceReach = Vector3.Dot(delta, -normal);

			// Grounded with the ledge below eye level is a step, limited only by stepReach.
			if (body.characterController.isGrounded && delta.y < body.eyeLevel)
			{
				if (toleranceReach > stepReach)
				{
					return MantleType.None;
				}
				return MantleType.Step;
			}

			// We are either jumping up or falling
			var floor = body.characterController.isGrounded ? 0f : body.eyeLevel;
			float ceiling;
			float reach;
			// We are moving upwards
			if (body.characterController.velocity.y >= 0.0f)
			{
				ceiling = maxClimbY;
				if (body.characterController.isGrounded)
				{
					// We are grounded
					reach = kappa * delta.y;
				}
				else
				{
					// We are jumping up
					reach = climbAirborneReach;
				}
			}
			else
			{  // We are falling
				// While falling, the ceiling slides from maxClimbY toward eyeLevel and reach
				// shrinks as vnorm nears 1; maxClimbY 2, eyeLevel 1.6 and vnorm 0.5 give ceiling
				// 1.8 and half of climbAirborneReach.
				ceiling = maxClimbY - vnorm * (maxClimbY - body.eyeLevel);
				reach = climbAirborneReach * vinverse;
			}

			// Airborne, the ledge must be at or above eyeLevel; grounded, the floor of 0 adds
			// nothing since lower ledges already returned as steps.
			if (delta.y < floor || delta.y > ceiling)
				return MantleType.None;

			if (toleranceReach > reach)
				return MantleType.None;

			return MantleType.Climb;
		}

		/// <summary>
		/// Repeats TestMantle's threshold, floor, ceiling and reach math to draw them, so changes
		/// there must be copied here for the guides to match; it runs on every test, rejected ones
		/// included.
		/// </summary>
		private void DebugDrawGuides(Vector3 delta, Vector3 normal)
		{
			var vnorm = Mathf.Abs(body.characterController.velocity.y / fallSpeedThreshold);
			vnorm = Mathf.Clamp01(vnorm);
			var vinverse = 1.0f - vnorm;

			var dotThreshold = dotThresholdDefault + vnorm * dotPenalty;
			var floor = body.characterController.isGrounded ? 0f : body.eyeLevel;
			float ceiling;
			float reach;
			// We are moving upwards
			if (body.characterController.velocity.y >= 0.0f)
			{
				ceiling = maxClimbY;
				if (body.characterController.isGrounded)
				{
					// We are grounded
					reach = kappa * delta.y;
				}
				else
				{
					// We are jumping up
					reach = climbAirborneReach;
				}
			}
			else
			{  // We are falling
				ceiling = maxClimbY - vnorm * (maxClimbY - body.eyeLevel);
				reach = climbAirborneReach * vinverse;
			}
			var y = Mathf.Sqrt(1.0f - dotThreshold * dotThreshold);

			var rot = Quaternion.LookRotation(normal);
			var left = new Vector3(-y, 0.0f, 1.0f);
			left = rot * left;
			var right = new Vector3(y, 0.0f, 1.0f);
			right = rot * right;

			var start = body.position + Utility.ProjectOnFloor(delta);
			var end = body.position + delta;

			var dir = reach * velocityModule.VirtualHorizontalDirection;
			var reachColor = Color.green;
			var normalColor = Color.blue;

			Debug.DrawRay(body.position + new Vector3(0.0f, floor, 0.0f), dir, reachColor);
			Debug.DrawRay(body.position + new Vector3(0.0f, ceiling, 0.0f), dir, reachColor);
			Debug.DrawLine(
				body.position + new Vector3(0.0f, floor, 0.0f) + dir,
				body.position + new Vector3(0.0f, ceiling, 0.0f) + dir,
				reachColor
			);


			Debug.DrawRay(start + new Vector3(0.0f, floor, 0.0f), 4.0f * left, normalColor);
			Debug.DrawRay(start + new Vector3(0.0f, ceiling, 0.0f), 4.0f * left, normalColor);
			Debug.DrawRay(start + new Vector3(0.0f, floor, 0.0f), 4.0f * right, normalColor);
			Debug.DrawRay(start + new Vector3(0.0f, ceiling, 0.0f), 4.0f * right, normalColor);

			Debug.DrawLine(start, end, normalColor, Time.deltaTime, false);
			Debug.DrawRay(end, -velocityModule.VirtualHorizontalDirection, reachColor);
		}

		public event EventHandler DetectedStep;
		public event EventHandler DetectedLedge;

		protected virtual void OnDetectStep(EventArgs e)
		{
			DetectedStep?.Invoke(this, e);
		}
		protected virtual void OnDetectLedge(EventArgs e)
		{
			DetectedLedge?.Invoke(this, e);
		}
	}
}
