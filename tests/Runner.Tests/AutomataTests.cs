/*
 * Checks the player's movement state machine against a small box world, and the generic automaton
 * classes against a hand-built transition table. The first test builds a floor and a sticky wall,
 * then drives the machine both through direct transitions and by moving the character controller
 * into those boxes, asserting the state and the modules' settings after each step. The other two
 * tests share Delta() and check cursor handling, the errors for a repeated or undefined
 * transition, and the order in which state and transition actions run.
 */
using System.Collections.Generic;
using Cydelor.Automata;
using Cydelor.Automata.Events;
using Runner.Movement.Automata;
using Runner.PlayerManagement;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	public class AutomataTests
	{
		[Fact]
		public void MovementMachineJumpsWallRunsAndLandsThroughTheTasker()
		{
			World.Boot();
			Player player = Global.mainPlayer;
			MovementMachine machine = player.movementMachine;
			// A floor on the default solid layer, and a thin wall on the sticky layer to the +x
			// side; later moves along +x reach the wall, and moves down reach the floor.
			World.Box(CONSTANT.LAYER_SOLID_DEFAULT, new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
			World.Box(CONSTANT.LAYER_SOLID_STICKY, new Vector3(1, 2, 0), new Vector3(0.2f, 4, 4));
			machine.ResetMachine();
			player.movementTasker.RestoreJump();
			Assert.Equal(MovementState.GroundMovement, machine.state);

			// Leaving the ground jumps once.
			machine.Transition(MovementAction.ExitSurface);
			Assert.Equal(MovementState.Airborne, machine.state);
			Assert.False(player.movementTasker.canJump);
			float jumpSpeed = player.velocityModule.SpeedY;
			Assert.True(jumpSpeed > 4f);

			// An action the state does not define changes nothing.
			machine.Transition(MovementAction.LoseGrip);
			Assert.Equal(MovementState.Airborne, machine.state);
			Assert.Equal(jumpSpeed, player.velocityModule.SpeedY);

			// Rising into a sticky wall: the normal is captured before the run's direction is laid on the wall.
			player.velocityModule.SetDirection(new Vector3(1, 0, 1).normalized);
			// Move stops the controller against the wall's -x face and reports a hit with normal
			// (-1, 0, 0) through OnControllerColliderHit, which is what the machine reacts to.
			player.body.characterController.Move(new Vector3(1, 0, 0));
			Assert.Equal(MovementState.WallRunning, machine.state);
			Assert.Equal(new Vector3(-1, 0, 0), player.movementTasker.wallRunningModule.Normal);
			Assert.Equal(new Vector3(0, 0, 1), player.velocityModule.VirtualHorizontalDirection);
			Assert.False(player.velocityModule.updateGravity);

			// Landing returns to the ground and restores the jump.
			player.body.characterController.Move(new Vector3(0, -1, 0));
			Assert.Equal(MovementState.GroundMovement, machine.state);
			Assert.True(player.movementTasker.canJump);
			Assert.True(player.velocityModule.updateGravity);
			Assert.True(player.motor.applyGroundingPull);

			// Losing grip slides down the wall, still set up for it; a reset undoes a wall run.
			machine.Transition(MovementAction.ExitSurface);
			player.body.characterController.Move(new Vector3(0.5f, 0, 0));
			Assert.Equal(MovementState.WallRunning, machine.state);
			machine.Transition(MovementAction.LoseGrip);
			Assert.Equal(MovementState.Sliding, machine.state);
			Assert.True(player.motor.UseManualSidesCollisions);
			Assert.False(player.velocityModule.updateDirection);
			machine.Transition(MovementAction.DetectWallSticky);
			machine.ResetMachine();
			Assert.Equal(MovementState.GroundMovement, machine.state);
			Assert.True(player.velocityModule.updateGravity);
			Assert.False(player.movementTasker.wallRunningModule.enabled);
		}

		private static DynamicDeltaFunction<string, char> Delta()
		{
			var delta = new DynamicDeltaFunction<string, char>();
			delta.Define("A", 'x', "B");
			delta.Define("A", 'x', "C");
			delta.Define("B", 'y', "D");
			return delta;
		}

		[Fact]
		public void StateMachineFollowsEveryNextStateAndItsDeadTransitionRule()
		{
			// Assert.Throws demands exactly System.Exception, not a subclass, for the repeated
			// triple A, x, B.
			Assert.Throws<System.Exception>(() => Delta().Define("A", 'x', "B"));
			Assert.Equal(new[] { "A", "B", "C", "D" }, Delta().States);

			// Trace: x moves A to both B and C; on y, B goes to D while C, which has no y
			// transition, is kept, giving D, C.
			var retaining = new StateMachine<string, char>(Delta(), new[] { "A" }) { retainCursorOnDeadTransitions = true };
			retaining.Step('x');
			Assert.Equal(new[] { "B", "C" }, retaining.Cursors);
			retaining.Step('y');
			Assert.Equal(new[] { "D", "C" }, retaining.Cursors);

			var dropping = new StateMachine<string, char>(Delta(), new[] { "A" });
			dropping.Step('x');
			dropping.Step('y');
			Assert.Equal(new[] { "D" }, dropping.Cursors);
			// With no cursor left that has a y transition, the step throws and leaves the cursors
			// as they were.
			Assert.Throws<UndefinedTransitionException>(() => dropping.Step('y'));
			Assert.Equal(new[] { "D" }, dropping.Cursors);
			dropping.Reset();
			Assert.Equal(new[] { "A" }, dropping.Cursors);
		}

		[Fact]
		public void EventStateMachineRunsExitThenEnterActionsAndOptionallyOnReset()
		{
			var log = new List<string>();
			var machine = new EventStateMachine<string, char>(Delta(), new[] { "A" });
			machine.AddStateAction("A", () => log.Add("exit A"), TransitionDirection.Exit);
			machine.AddTransitionAction("A", 'x', () => log.Add("leave A on x"), TransitionDirection.Exit);
			machine.AddTransitionAction("B", 'x', () => log.Add("reach B on x"), TransitionDirection.Enter);
			machine.AddStateAction("B", () => log.Add("enter B"), TransitionDirection.Enter);
			machine.AddStateAction("A", () => log.Add("enter A"), TransitionDirection.Enter);
			machine.AddStateAction("B", () => log.Add("exit B"), TransitionDirection.Exit);

			// The actions were registered out of order, yet a step runs the state's exit, the
			// transition's exit, the transition's enter, then the state's enter; C is reached too
			// but has no actions.
			machine.Step('x');
			Assert.Equal(new[] { "exit A", "leave A on x", "reach B on x", "enter B" }, log);

			log.Clear();
			machine.Reset();
			Assert.Empty(log);

			machine.Step('x');
			log.Clear();
			machine.invokeEnterActionsOnReset = true;
			machine.invokeExitActionsOnReset = true;
			// Reset from cursors B and C runs B's exit and A's enter; with both flags off, as
			// above, it logs nothing.
			machine.Reset();
			Assert.Equal(new[] { "exit B", "enter A" }, log);
		}
	}
}
