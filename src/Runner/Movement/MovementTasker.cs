/*
 * Turns events from the motor, ledge tester, death sensor, mantle and wall modules into
 * MovementMachine transitions. Awake subscribes every handler before initializing the machine. A
 * side hit on a solid obstacle goes through LedgeTester, which may call back into Climb; other
 * side hits pick a sticky or plain wall transition. Landing restores the jump, and falling below
 * the death height reframes the body.
 */
using System;
using UnityEngine;
using Cydelor;
using Runner.Engine;
using Runner.Movement.Automata;
using Runner.Media;
using Runner.Movement.Sensors;

namespace Runner.Movement
{
	public class MovementTasker : MonoBehaviour, IInterruptable
	{
		public Body body;
		public EventsMotor motor;
		public MovementMachine movementMachine;
		public VelocityModule velocityModule;
		public LedgeTester ledgeTester;
		public MantleModule mantleModule;
		public CameraBobModule cameraBobModule;
		public LedgeSensor ledgeSensor;
		public DeathSensor deathSensor;
		public SlidingModule slidingModule;
		public WallRunningModule wallRunningModule;
		public LayerMask jumpRestoreLayerMask;
		public bool canJump;

		protected virtual void Awake()
		{
			motor.CollidedSidesSolid += HandleCollidedSidesSolid;
			motor.CollidingSidesSolid += HandleCollidingSidesSolid;
			motor.CollidedBelowSolid += HandleCollidedBelowSolid;
			motor.UncollidedBelowSolid += ExitSurface;
			ledgeTester.DetectedStep += Climb;
			ledgeTester.DetectedLedge += Climb;
			deathSensor.DetectedDeath += HandleDetectedDeath;
			mantleModule.FinishedMantle += DetectGround;
			slidingModule.ExitedSurface += ExitSurface;
			slidingModule.LostGrip += LoseGrip;
			slidingModule.Cancelled += Cancel;
			wallRunningModule.ExitedSurface += ExitSurface;
			wallRunningModule.LostGrip += LoseGrip;
			wallRunningModule.Cancelled += Cancel;

			movementMachine.Initialize();
		}

		public void RestoreJump()
		{
			canJump = true;
		}

		/// <summary> Interrupts movement tasks. </summary>
		public void Cancel()
		{
			// Only stops the mantle module's coroutines; the event overload below is what sends
			// Cancel to the machine.
			mantleModule.StopAllCoroutines();
		}

		private void DetectGround(object sender, EventArgs e)
		{
			movementMachine.Transition(MovementAction.DetectGround);
		}
		private void ExitSurface(object sender, EventArgs e)
		{
			movementMachine.Transition(MovementAction.ExitSurface);
		}
		private void Cancel(object sender, EventArgs e)
		{
			movementMachine.Transition(MovementAction.Cancel);
		}
		private void LoseGrip(object sender, EventArgs e)
		{
			movementMachine.Transition(MovementAction.LoseGrip);
		}
		private void Climb(object sender, EventArgs e)
		{
			// Climb transitions, for steps and ledges alike, are ignored while Game.isPlaying is
			// false.
			if (Game.isPlaying)
			{
				movementMachine.Transition(MovementAction.Climb);
			}
		}

		private void HandleDetectedDeath(object sender, EventArgs e)
		{
			ReferenceFrame.Reframe(body);
		}
		private void HandleCollidedSidesSolid(object sender, EventArgs e)
		{
			var isLedge = motor.RecentHit.collider.gameObject.layer == CONSTANT.LAYER_SOLID_OBSTACLE;
			if (isLedge)
			{
				// Results of the hit should be more precise than player feet level
				var ledgePosition = motor.RecentHit.point;
				// The ledge height comes from the obstacle's transform position rather than the
				// contact point, so it depends on where that object's origin sits.
				ledgePosition.y = motor.RecentHit.collider.transform.position.y;
				ledgeTester.TestLedge(ledgePosition, motor.RecentHit.normal);
			}
			else
			{
				if (CanWallRun())
				{
					movementMachine.Transition(MovementAction.DetectWallSticky);
				}
				else
				{
					movementMachine.Transition(MovementAction.DetectWall);
				}
			}
		}
		/// <summary>
		/// While still touching a side, only a sticky wall triggers a transition; other walls are
		/// left alone.
		/// </summary>
		private void HandleCollidingSidesSolid(object sender, EventArgs e)
		{
			if (CanWallRun())
			{
				movementMachine.Transition(MovementAction.DetectWallSticky);
			}
		}
		private void HandleCollidedBelowSolid(object sender, EventArgs e)
		{
			movementMachine.Transition(MovementAction.DetectGround);
			// Landing both moves the machine toward ground state and re-enables jumping.
			RestoreJump();
		}

		private bool CanWallRun()
		{
			// Checked before the layer; with a minVerticalSpeed of -2, SpeedY -3 fails and 1
			// passes.
			if (velocityModule.SpeedY < wallRunningModule.minVerticalSpeed)
				return false;

			var wallRunnable = motor.RecentHit.collider.gameObject.layer == CONSTANT.LAYER_SOLID_STICKY;
			if (!wallRunnable)
				return false;

			return true;
		}
	}
}
