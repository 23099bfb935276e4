/*
 * Boots the game, starts the player moving at once and builds each level from boxes on chosen
 * layers. The tests then read the movement state, velocity, body position and played clips as the
 * player meets gaps, walls, sticky walls and obstacles. Each test calls Ready before placing its
 * boxes.
 */
using System.Linq;
using Host;
using Runner.Movement.Automata;
using Runner.PlayerManagement;
using UnityEngine;
using Xunit;
using static Runner.Tests.World;

namespace Runner.Tests
{
	/// <summary> The player's movement through the stand-in's box physics. </summary>
	public class MovementTests
	{
		private Program program;

		/// <summary>
		/// Waits 0.1 s after boot, marks the game as playing, then presets and starts movement and
		/// accepts input in that order.
		/// </summary>
		private Player Ready()
		{
			program = World.Boot();
			World.Wait(0.1f);
			Player player = Global.mainPlayer;
			Game.isPlaying = true;
			player.PresetMovement();
			player.StartMovement();
			player.AcceptInput();
			return player;
		}

		/// <summary>
		/// Matches sources named Audio Source, the pool that AudioHelper plays clips through.
		/// </summary>
		private static bool Played(string clip) =>
			Object.FindObjectsOfType<AudioSource>().Any(s => s.name == "Audio Source" && s.isPlaying && s.clip.name == clip);

		[Fact]
		public void LeavingTheGroundJumpsAndLandingRestoresTheJump()
		{
			Player player = Ready();
			// The first floor spans z -5 to 2 with its top at 0. The second spans z 4 to 20 with
			// its top at -1, so running forward leaves the ground over the gap.
			Box(CONSTANT.LAYER_SOLID_DEFAULT, new Vector3(0, -0.5f, -1.5f), new Vector3(4, 1, 7));
			Box(CONSTANT.LAYER_SOLID_DEFAULT, new Vector3(0, -1.5f, 12f), new Vector3(4, 1, 16));
			program.Run("look 0 0");
			program.Run("wait 0.3");
			Assert.Equal(MovementState.Airborne, player.movementMachine.state);
			Assert.False(player.movementTasker.canJump);
			Assert.True(player.velocityModule.SpeedY > 0);

			program.Run("wait 1.3");
			Assert.Equal(MovementState.GroundMovement, player.movementMachine.state);
			Assert.True(player.movementTasker.canJump);
			// The body rests on the lower floor's top, -1, plus the controller's skin width.
			Assert.Equal(-1f + player.body.characterController.skinWidth, player.body.position.y, 3);
			Assert.True(Played("Land"));
		}

		[Fact]
		public void AWallStopsAJumpIntoASlideThatLandsOnTheGround()
		{
			Player player = Ready();
			// The wall's face is at z = 1.5 and it rises from 0 to 4. Forcing ExitSurface puts the
			// player in the air, so the hit becomes a slide at speed 0.
			Box(CONSTANT.LAYER_SOLID_DEFAULT, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 40));
			Box(CONSTANT.LAYER_SOLID_DEFAULT, new Vector3(0, 2, 1.6f), new Vector3(4, 4, 0.2f));
			program.Run("look 0 0");
			player.movementMachine.Transition(MovementAction.ExitSurface);
			program.Run("wait 0.15");
			Assert.Equal(MovementState.Sliding, player.movementMachine.state);
			Assert.True(player.movementTasker.slidingModule.enabled);
			Assert.Equal(0f, player.velocityModule.speed);
			Assert.True(Played("Bump"));

			program.Run("wait 1");
			Assert.Equal(MovementState.GroundMovement, player.movementMachine.state);
			Assert.False(player.movementTasker.slidingModule.enabled);
		}

		[Fact]
		public void AStickyWallIsRunAlongUntilThePlayerLooksAwayAndPushesOff()
		{
			Player player = Ready();
			Box(CONSTANT.LAYER_SOLID_DEFAULT, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 40));
			// The sticky wall's face is at x = 1 and it runs along z from -5 to 15, so a jump
			// looking 45 degrees toward it becomes a run straight along z.
			Box(CONSTANT.LAYER_SOLID_STICKY, new Vector3(1.1f, 2, 5), new Vector3(0.2f, 4, 20));
			program.Run("look 45 0");
			player.movementMachine.Transition(MovementAction.ExitSurface);
			program.Run("wait 0.15");
			Assert.Equal(MovementState.WallRunning, player.movementMachine.state);
			Assert.True((player.velocityModule.VirtualHorizontalDirection - Vector3.forward).magnitude < 1e-4f);
			Assert.True(Played("Grip"));
			float height = player.body.position.y;
			program.Run("wait 0.2");
			Assert.Equal(MovementState.WallRunning, player.movementMachine.state);
			Assert.Equal(height, player.body.position.y, 3);

			// Turning away pushes off at speed 16, heading mostly toward -x.
			program.Run("look -60 0");
			program.Run("wait 0.3");
			Assert.Equal(MovementState.Airborne, player.movementMachine.state);
			Assert.Equal(16f, player.velocityModule.speed);
			Assert.True(player.velocityModule.VirtualHorizontalDirection.x < -0.8f);
			Assert.True(Played("Pushoff"));
			Assert.True(Played("Release"));
		}

		[Fact]
		public void ALowObstacleIsSteppedOntoAndATallOneClimbed()
		{
			Player player = Ready();
			int steps = 0, ledges = 0, mantles = 0;
			player.movementTasker.ledgeTester.DetectedStep += (s, e) => steps++;
			player.movementTasker.ledgeTester.DetectedLedge += (s, e) => ledges++;
			player.movementTasker.mantleModule.FinishedMantle += (s, e) => mantles++;
			// The floor spans z -10 to 20 with its top at 0.
			Box(CONSTANT.LAYER_SOLID_DEFAULT, new Vector3(0, -0.5f, 5), new Vector3(4, 1, 30));
			// Obstacles have their pivot on their top surface.
			Box(CONSTANT.LAYER_SOLID_OBSTACLE, new Vector3(0, 0.5f, 4f), new Vector3(4, 0.5f, 3), new Vector3(0, -0.25f, 0));
			// The step spans y 0 to 0.5 and z 2.5 to 5.5. The tall block rises from 0.5 to 2.3
			// starting at z 5.5, where the step ends, so it stands 1.8 above the step.
			Box(CONSTANT.LAYER_SOLID_OBSTACLE, new Vector3(0, 2.3f, 10.5f), new Vector3(4, 1.8f, 10), new Vector3(0, -0.9f, 0));
			program.Run("look 0 0");
			float highestEye = 0f;
			// Tracks the highest eye height over 24 frames while the player gets onto the step.
			for (int frame = 0; frame < 24; frame++)
			{
				Program.Frames(1);
				highestEye = Mathf.Max(highestEye, player.body.head.position.y);
			}
			Assert.Equal(1, steps);
			Assert.Equal(0.5f + player.body.characterController.skinWidth, player.body.position.y, 3);
			// The view eases up onto the step, at most a crouch's height above a standing eye.
			float standingEye = player.body.position.y + player.body.eyeLevel;
			Assert.InRange(highestEye, standingEye, standingEye + player.movementTasker.mantleModule.minCrouchHeight);

			program.Run("wait 0.6");
			Assert.Equal(1, steps);
			Assert.Equal(1, ledges);
			// One step and one ledge are detected, and two mantles finish, one for each.
			Assert.Equal(2, mantles);
			Assert.Equal(MovementState.GroundMovement, player.movementMachine.state);
			Assert.Equal(2.3f + player.body.characterController.skinWidth, player.body.position.y, 3);
			Assert.Equal(player.body.position.y + player.body.eyeLevel, player.body.head.position.y, 2);
			Assert.True(player.body.position.z > 6f);
		}
	}
}
