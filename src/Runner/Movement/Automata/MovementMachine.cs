/*
 * Drives player movement as a state machine over ground movement, airborne, sliding, wall running
 * and mantling, binding state entries and exits, and some specific transitions, to calls on the
 * movement modules. Initialize builds the transition table and the machine and must run before
 * Transition, ResetMachine or any code that reads Machine. Transition steps the machine on an
 * action, ignores actions with no defined transition from the current state, and copies the new
 * state into the public state field. The wall normal taken from the motor's latest hit is stored
 * in the sliding and wall-running modules and read later on entry and on run-off.
 */
using System;
using UnityEngine;
using Cydelor.Automata;
using Cydelor.Automata.Events;

namespace Runner.Movement.Automata
{

	public class MovementMachine : MonoBehaviour
	{

		public Body body;
		public EventsMotor motor;
		public MovementTasker movementTasker;
		public GroundMovementModule groundMovementModule;
		public SlidingModule slidingModule;
		public WallRunningModule wallRunningModule;
		public LedgeTester ledgeTester;
		public MantleModule mantleModule;
		public Media.CameraBobModule cameraBobModule;
		public VelocityModule velocityModule;
		public Sensors.LedgeSensor ledgeSensor;
		public Sensors.DeathSensor deathSensor;

		public bool log;
		public MovementState state;

		public EventStateMachine<MovementState, MovementAction> Machine
		{
			get;
			private set;
		}

		public void Initialize()
		{
			#region Automata definition
			// Each Define maps a state and an action to the next state; any pair not defined has
			// no transition. Mantling can be left only by DetectGround, and GroundMovement only by
			// ExitSurface or Climb.
			DynamicDeltaFunction<MovementState, MovementAction> δ = new DynamicDeltaFunction<MovementState, MovementAction>();
			δ.Define(MovementState.GroundMovement, MovementAction.ExitSurface, MovementState.Airborne);
			δ.Define(MovementState.GroundMovement, MovementAction.Climb, MovementState.Mantling);
			δ.Define(MovementState.Airborne, MovementAction.DetectGround, MovementState.GroundMovement);
			δ.Define(MovementState.Airborne, MovementAction.DetectWall, MovementState.Sliding);
			δ.Define(MovementState.Airborne, MovementAction.DetectWallSticky, MovementState.WallRunning);
			δ.Define(MovementState.Airborne, MovementAction.Climb, MovementState.Mantling);
			δ.Define(MovementState.Sliding, MovementAction.DetectGround, MovementState.GroundMovement);
			δ.Define(MovementState.Sliding, MovementAction.DetectWallSticky, MovementState.WallRunning);
			δ.Define(MovementState.Sliding, MovementAction.ExitSurface, MovementState.Airborne);
			δ.Define(MovementState.Sliding, MovementAction.Cancel, MovementState.Airborne);
			δ.Define(MovementState.Sliding, MovementAction.Climb, MovementState.Mantling);
			δ.Define(MovementState.WallRunning, MovementAction.DetectGround, MovementState.GroundMovement);
			δ.Define(MovementState.WallRunning, MovementAction.ExitSurface, MovementState.Airborne);
			δ.Define(MovementState.WallRunning, MovementAction.Cancel, MovementState.Airborne);
			δ.Define(MovementState.WallRunning, MovementAction.Climb, MovementState.Mantling);
			δ.Define(MovementState.WallRunning, MovementAction.LoseGrip, MovementState.Sliding);
			δ.Define(MovementState.Mantling, MovementAction.DetectGround, MovementState.GroundMovement);

			// The one-element start array holds default(MovementState), the same value
			// ResetMachine writes into state.
			Machine = new EventStateMachine<MovementState, MovementAction>(δ, new MovementState[1]);
			#endregion Automata definition
			Machine.retainCursorOnDeadTransitions = true;
			// A reset leaves the current state through its exit actions and enters the start state
			// through its enter actions, so no state's setup outlasts it.
			Machine.invokeExitActionsOnReset = true;
			Machine.invokeEnterActionsOnReset = true;

			#region Conditional Actions definition
			// Ground Movement
			Machine.AddStateAction(MovementState.GroundMovement, BeginGroundMovement, TransitionDirection.Enter);
			Machine.AddStateAction(
				MovementState.GroundMovement, ledgeSensor.StartSensing, TransitionDirection.Enter);
			Machine.AddStateAction(MovementState.GroundMovement, EndGroundMovement, TransitionDirection.Exit);
			Machine.AddStateAction(
				MovementState.GroundMovement, ledgeSensor.StopSensing, TransitionDirection.Exit);
			// Leaving the ground by ExitSurface spends the jump flag if it is set; the Mantling
			// exit restores it through RestoreJump.
			Machine.AddTransitionAction(MovementState.GroundMovement, MovementAction.ExitSurface, TryJump, TransitionDirection.Exit);

			// Airborne
			Machine.AddStateAction(
				MovementState.Airborne, ledgeSensor.StartSensing, TransitionDirection.Enter);
			// HitGround bobs the camera on each landing from airborne, sliding or wall running;
			// leaving Mantling on DetectGround calls Stand through EndMantle instead.
			Machine.AddTransitionAction(MovementState.Airborne, MovementAction.DetectGround, HitGround, TransitionDirection.Exit);
			Machine.AddStateAction(
				MovementState.Airborne, ledgeSensor.StopSensing, TransitionDirection.Exit);

			// Sliding
			Machine.AddStateAction(MovementState.Sliding, BeginWallMovementDefault, TransitionDirection.Enter);
			Machine.AddStateAction(
				MovementState.Sliding, ledgeSensor.StartSensing, TransitionDirection.Enter);
			// The wall normal is captured on the DetectWall and LoseGrip transitions into Sliding,
			// before the Sliding enter action reads it for speed scaling.
			Machine.AddTransitionAction(MovementState.Sliding, MovementAction.DetectWall, PrepareWallMovement, TransitionDirection.Enter);
			Machine.AddTransitionAction(MovementState.Sliding, MovementAction.LoseGrip, PrepareWallMovement, TransitionDirection.Enter);
			Machine.AddTransitionAction(MovementState.Sliding, MovementAction.DetectGround, HitGround, TransitionDirection.Exit);
			Machine.AddStateAction(MovementState.Sliding, EndWallMovement, TransitionDirection.Exit);
			Machine.AddStateAction(
				MovementState.Sliding, ledgeSensor.StopSensing, TransitionDirection.Exit);
			Machine.AddTransitionAction(MovementState.Sliding, MovementAction.ExitSurface, Runoff, TransitionDirection.Exit);
			// Leaving the wall by ExitSurface keeps moving along the wall plane, while Cancel
			// pushes off along the view direction.
			Machine.AddTransitionAction(MovementState.Sliding, MovementAction.Cancel, Pushoff, TransitionDirection.Exit);

			// WallRunning
			Machine.AddStateAction(MovementState.WallRunning, BeginWallMovementSticky, TransitionDirection.Enter);
			Machine.AddStateAction(
				MovementState.WallRunning, ledgeSensor.StartSensing, TransitionDirection.Enter);
			// LoseGrip from WallRunning into Sliding takes the normal again from the latest hit,
			// so the two modules stay on the same normal.
			Machine.AddTransitionAction(MovementState.WallRunning, MovementAction.DetectWallSticky, PrepareWallMovement, TransitionDirection.Enter);
			Machine.AddTransitionAction(MovementState.WallRunning, MovementAction.DetectGround, HitGround, TransitionDirection.Exit);
			Machine.AddStateAction(MovementState.WallRunning, EndWallMovement, TransitionDirection.Exit);
			Machine.AddStateAction(
				MovementState.WallRunning, ledgeSensor.StopSensing, TransitionDirection.Exit);
			Machine.AddTransitionAction(MovementState.WallRunning, MovementAction.ExitSurface, Runoff, TransitionDirection.Exit);
			Machine.AddTransitionAction(MovementState.WallRunning, MovementAction.Cancel, Pushoff, TransitionDirection.Exit);

			// Mantling
			Machine.AddStateAction(MovementState.Mantling, BeginMantle, TransitionDirection.Enter);
			Machine.AddStateAction(MovementState.Mantling, EndMantle, TransitionDirection.Exit);
			Machine.AddStateAction(MovementState.Mantling, movementTasker.RestoreJump, TransitionDirection.Exit);

			#endregion Conditional Actions definition
		}

		public void Transition(MovementAction action)
		{
			// A disabled component ignores actions, warning only when log is set.
			if (!enabled)
			{
				if (log)
				{
					Debug.LogWarning("Attempted to transition on a disabled MovementMachine");
				}
				return;
			}

			try
			{
				// Step throws UndefinedTransitionException for a state and action pair with no
				// Define; that is treated as a no-op and state keeps its value.
				Machine.Step(action);
			}
			catch (UndefinedTransitionException)
			{
				// do nothing
				return;
			}

			int index = 0;
			foreach (var cursor in Machine.Cursors)
			{
				if (log)
				{
					Debug.LogFormat("{1} > {0} > {2}", action, state, cursor);
				}
				// State takes the first cursor after the step.
				state = cursor;
				if (index++ > 1)
				{
					throw new Exception("NONDETERMINISTIC BEHAVIOUR DETECTED!!!!!");
				}
				break;
			}
		}

		/// <summary>
		/// Puts the machine back at its start state through the exit and enter actions, and
		/// restores sensing, sliding and speed defaults directly.
		/// </summary>
		public void ResetMachine()
		{
			Machine.Reset();
			// Matches the start state passed to the machine in Initialize.
			state = default;
			ledgeSensor.StartSensing();
			slidingModule.Deactivate();
			velocityModule.speed = CONSTANT.SCALAR_SPEED_GROUNDED;
		}

		#region Dynamic action methods

		void BeginGroundMovement()
		{
			velocityModule.speed = CONSTANT.SCALAR_SPEED_GROUNDED;
			this.motor.applyGroundingPull = true;
		}

		void EndGroundMovement()
		{
			this.motor.applyGroundingPull = false;
		}

		void PrepareWallMovement()
		{
			// Manual side collisions and the frozen heading set here stay on until EndWallMovement
			// restores them.
			Vector3 normal = motor.RecentHit.normal;

			motor.UseManualSidesCollisions = true;
			velocityModule.updateDirection = false;
			slidingModule.Normal = normal;
			wallRunningModule.Normal = normal;
		}

		void BeginWallMovementDefault()
		{
			// Scale horizontal speed due to collision disparity
			float scale = 1 - Vector3.Dot(velocityModule.VirtualHorizontalDirection, -slidingModule.Normal);
			velocityModule.ScaleHorizontalSpeed(scale);

			// Activate module
			slidingModule.Activate();
		}

		void BeginWallMovementSticky()
		{
			// The heading is projected onto the wall plane and renormalized so the runner moves
			// along the wall at grounded speed, with vertical motion paused and gravity off until
			// EndWallMovement.
			velocityModule.SetDirection(Utility.ProjectOnPlaneOptimized(velocityModule.VirtualHorizontalDirection, wallRunningModule.Normal).normalized);
			velocityModule.speed = CONSTANT.SCALAR_SPEED_GROUNDED;
			velocityModule.SleepVertical();
			velocityModule.updateGravity = false;
			wallRunningModule.Activate();
		}

		void EndWallMovement()
		{
			// Restore defaults
			this.motor.UseManualSidesCollisions = false;
			velocityModule.updateGravity = true;
			velocityModule.updateDirection = true;
			// Custom gravity goes back to the physics engine's vertical gravity as part of
			// restoring defaults.
			velocityModule.customGravity = Physics.gravity.y;

			// Stop sliding and wallrunning
			slidingModule.Deactivate();
			wallRunningModule.Deactivate();
		}

		void Runoff()
		{
			Vector3 normal = slidingModule.Normal;
			// Projecting onto the wall plane drops any part of the heading that points into the
			// wall.
			velocityModule.SetDirection(Utility.ProjectOnPlaneOptimized(velocityModule.VirtualHorizontalDirection, normal));
		}

		void Pushoff()
		{
			// The view direction is projected with ProjectOnFloor and normalized, so pushing off
			// heads where the player looks, at pushoff speed with the pushoff jump height.
			Vector3 fwd = Utility.ProjectOnFloor(body.Vision).normalized;
			velocityModule.SetDirection(fwd);
			velocityModule.speed = CONSTANT.SCALAR_SPEED_PUSHOFF;
			velocityModule.Jump(CONSTANT.LENGTH_HEIGHT_JUMP_PUSHOFF);
		}

		void BeginMantle()
		{
			// The ground motor stays paused until EndMantle resumes it; a mantle type other than
			// Step or Climb starts no mantle motion.
			groundMovementModule.PauseMotor();
			switch (ledgeTester.MantleType)
			{
				case MantleType.Step:
					mantleModule.StepUp(ledgeTester.Destination);
					break;
				case MantleType.Climb:
					mantleModule.ClimbUp(ledgeTester.Destination);
					break;
			}
		}

		void EndMantle()
		{
			// Speed, target speed and acceleration return to grounded values, and the camera eases
			// back from any bob still in progress.
			this.velocityModule.speed = CONSTANT.SCALAR_SPEED_GROUNDED;
			this.velocityModule.targetSpeed = CONSTANT.SCALAR_SPEED_GROUNDED;
			this.velocityModule.acceleration = CONSTANT.SCALAR_ACCELERATION_GROUNDED;
			this.cameraBobModule.Stand();
			groundMovementModule.ResumeMotor();
		}

		void HitGround()
		{
			this.cameraBobModule.Bob(velocityModule.Velocity.y);
		}

		void TryJump()
		{
			// With the flag clear, leaving the ground is a plain fall with no jump.
			if (!movementTasker.canJump)
			{
				return;
			}

			movementTasker.canJump = false;
			velocityModule.Jump();
		}
		#endregion Dynamic action methods
	}
}
