/*
 * Turns movement events into sound. It subscribes to the death sensor and to the motor's soft and
 * solid collision events, and adds actions to the movement state machine so that landing, bumping
 * a wall, pushing off, gripping, releasing and mantling each play an effect. Surface-specific
 * impacts are picked from the tag of the motor's most recent hit. Start reads
 * movementMachine.Machine, which Initialize creates, so Initialize has to run before this Start.
 */
using System;
using UnityEngine;
using Runner.Media.Audio;
using Runner.Movement;
using Runner.Movement.Automata;
using Runner.Movement.Sensors;

namespace Runner.Media
{

	public class MovementMachineMediaAdapter : MonoBehaviour
	{

		public MovementMachine movementMachine;
		public VelocityModule velocityModule;
		public EventsMotor motor;
		public DeathSensor deathSensor;
		public float minVerticalSpeed;
		public float maxVerticalSpeed;

		protected virtual void Start()
		{
			// All three motor collision events share one handler, which picks its sound from the
			// latest hit's tag.
			deathSensor.DetectedDeath += HandleDetectedDeath;
			motor.CollidedBelowSoft += HandleCollided;
			motor.CollidedSidesSoft += HandleCollided;
			motor.CollidedSidesSolid += HandleCollided;

			// Exit actions tied to one action fire only on that transition: DetectGround out of
			// Airborne is a landing, and DetectWall out of Airborne is the bump into a wall.
			movementMachine.Machine.AddTransitionAction(MovementState.Airborne, MovementAction.DetectGround, PlayImpactGround, Cydelor.Automata.TransitionDirection.Exit);
			movementMachine.Machine.AddTransitionAction(MovementState.Airborne, MovementAction.DetectWall, PlayImpactWall, Cydelor.Automata.TransitionDirection.Exit);
			movementMachine.Machine.AddTransitionAction(MovementState.Sliding, MovementAction.DetectGround, PlayImpactGround, Cydelor.Automata.TransitionDirection.Exit);
			movementMachine.Machine.AddTransitionAction(MovementState.Sliding, MovementAction.Cancel, PlayPushoff, Cydelor.Automata.TransitionDirection.Exit);
			// State actions fire on every entry into or exit from WallRunning, whatever action
			// caused it.
			movementMachine.Machine.AddStateAction(MovementState.WallRunning, PlayGrip, Cydelor.Automata.TransitionDirection.Enter);
			movementMachine.Machine.AddStateAction(MovementState.WallRunning, PlayRelease, Cydelor.Automata.TransitionDirection.Exit);
			movementMachine.Machine.AddTransitionAction(MovementState.WallRunning, MovementAction.Cancel, PlayPushoff, Cydelor.Automata.TransitionDirection.Exit);
			movementMachine.Machine.AddStateAction(MovementState.Mantling, PlayMantle, Cydelor.Automata.TransitionDirection.Enter);
		}

		void HandleDetectedDeath(object sender, EventArgs e)
		{
			Global.audioHelper.Play(AudioCategory.System, "Reappear 1");
			// A death plays the reappear sound and starts a half-second camera fade.
			Global.mainPlayer.cameraTinter.FadeOut(0.5f, false);
		}

		void HandleCollided(object sender, EventArgs e)
		{
			// Tags other than the four listed play nothing; concrete maps to the brick sound.
			switch (motor.RecentHit.collider.tag)
			{
				case "Obstacle/Concrete":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Brick");
					break;
				case "Obstacle/Foliage":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Foliage");
					break;
				case "Obstacle/Metal":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Metal");
					break;
				case "Obstacle/Glass":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Glass");
					break;
			}
		}

		void PlayImpactGround()
		{
			// With minimum 5 and maximum 25, a vertical speed of -15 gives (15 - 5) / 20 = 0.5, so
			// the landing plays at volume 1.0; speeds below the minimum go under 0.5.
			float scalar = (Mathf.Abs(velocityModule.Velocity.y) - minVerticalSpeed) / (maxVerticalSpeed - minVerticalSpeed);
			Global.audioHelper.Play(AudioCategory.Effects, "Land", 0.5f + scalar);

			// Metal is the only surface that adds an impact layer to a landing.
			switch (motor.RecentHit.collider.tag)
			{
				case "Obstacle/Metal":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Metal");
					break;
			}

		}

		void PlayImpactWall()
		{
			Global.audioHelper.Play(AudioCategory.Effects, "Bump");
		}

		void PlayPushoff()
		{
			Global.audioHelper.Play(AudioCategory.Effects, "Pushoff");

			// Same tag-to-impact mapping as HandleCollided, layered on the pushoff sound.
			switch (motor.RecentHit.collider.tag)
			{
				case "Obstacle/Concrete":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Brick");
					break;
				case "Obstacle/Foliage":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Foliage");
					break;
				case "Obstacle/Metal":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Metal");
					break;
				case "Obstacle/Glass":
					Global.audioHelper.Play(AudioCategory.Impact, "Impact_Glass");
					break;
			}
		}

		void PlayGrip()
		{
			Global.audioHelper.Play(AudioCategory.Effects, "Grip");
		}

		void PlayRelease()
		{
			Global.audioHelper.Play(AudioCategory.Effects, "Release");
		}

		void PlayMantle()
		{
			Global.audioHelper.Play(AudioCategory.Effects, "Mantle");
		}
	}
}
