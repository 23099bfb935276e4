using UnityEngine;

namespace Runner.Movement
{
	public class VelocityModule : MonoBehaviour
	{
		public Body body;
		public Motor motor;
		public float speed;
		public float targetSpeed;
		public float acceleration;

		[HideInInspector]
		public Vector3 surfaceNormal = Vector3.up;
		public bool updateDirection;
		public bool updateGravity;
		public float airborneInfluence;

		/// <summary>
		/// Evaluated once per instance, so a jump multiplier of 1 always produces the same impulse.
		/// </summary>
		private readonly float jumpSpeed = Utility.CalculateJumpSpeed(CONSTANT.LENGTH_HEIGHT_JUMP);
		public float customGravity;
		private Vector3 velocity;

		/// <summary> The final velocity that represents total velocity used by the Motor. </summary>
		public Vector3 Velocity
		{
			get { return velocity; }
		}

		/// <summary> The velocity used by the Motor on the last frame. </summary>
		public Vector3 LastVelocity { get; private set; }

		/// <summary> The horizontal direction based on the head rotation, projected onto the floor plane. Not affected by grounding. </summary>
		public Vector3 VirtualHorizontalDirection { get; private set; }

		/// <summary> The horizontal direction with verticality removed due to grounding. </summary>
		public Vector3 ActualHorizontalDirection { get; private set; }

		/// <summary> The vertical velocity component. </summary>
		public float SpeedY { get; private set; }

		protected virtual void Awake()
		{
			// customGravity applies only while falling. Rising always uses Physics.gravity, so the
			// two can give different up and down curves.
			customGravity = Physics.gravity.y;
			targetSpeed = CONSTANT.SCALAR_SPEED_GROUNDED;
			speed = CONSTANT.SCALAR_SPEED_GROUNDED;
		}

		/// <summary> Sets both the virtual and actual directions to the given direction. </summary>
		public virtual void SetDirection(Vector3 direction)
		{
			VirtualHorizontalDirection = direction;
			ActualHorizontalDirection = direction;
		}

		/// <summary> Applies a jump impulse to the body vertical movement. </summary>
		public virtual void Jump()
		{
			SpeedY = jumpSpeed;
		}
		public virtual void Jump(float multiplier)
		{
			SpeedY = multiplier * jumpSpeed;
		}

		/// <summary> Scales speed by scale. </summary>
		public virtual void ScaleHorizontalSpeed(float scale)
		{
			speed *= scale;
		}
		/// <summary> Scales vertical speed by scale. </summary>
		public virtual void ScaleVerticalSpeed(float scale)
		{
			SpeedY *= scale;
		}

		/// <summary> Sleeps vertical speed by setting it to zero. Gravity will turn this to negative eventually.</summary>
		public virtual void SleepVertical()
		{
			SpeedY = 0.0f;
		}

		protected virtual void FixedUpdate()
		{
			LastVelocity = Velocity;

			if (updateDirection)
			{
				var dir = Utility.ProjectOnFloor(body.Vision);

				if (body.characterController.isGrounded)
				{
					VirtualHorizontalDirection = dir.normalized;
				}
				else
				{
					// In the air the direction only blends toward the view and is not
					// renormalized, so it can shorten until the next grounded step.
					VirtualHorizontalDirection = Vector3.Lerp(VirtualHorizontalDirection, dir, airborneInfluence);
				}

				ActualHorizontalDirection = Utility.ProjectOnPlaneOptimized(VirtualHorizontalDirection, surfaceNormal);
			}

			// Account gravity
			if (updateGravity)
			{
				if (SpeedY < 0.0f)
				{
					if (body.characterController.isGrounded)
					{
						// Downward speed is cleared on landing. The grounding pull in Motor still
						// keeps contact.
						SpeedY = 0.0f;
					}
					else
					{
						SpeedY += customGravity * Time.fixedDeltaTime;
					}
				}
				else
				{
					SpeedY += Physics.gravity.y * Time.fixedDeltaTime;
				}
			}

			// Move
			if (body.characterController.isGrounded)
			{
				// Acceleration is a per-step amount and is not scaled by time. Speed changes only
				// on the ground, so momentum is kept in the air.
				speed = Mathf.MoveTowards(speed, targetSpeed, acceleration);
			}
			velocity = speed * ActualHorizontalDirection;
			velocity.y = SpeedY;
		}
	}
}
