/*
 * Groups the player's components and offers switches for movement. PresetMovement puts the motor
 * into a grounded state with a restored jump and a reset movement machine. AcceptInput and
 * IgnoreInput set the velocity target, and StartMovement and StopMovement enable or disable the
 * motor together with the death sensor.
 */
using Cydelor.Rendering;
using Runner.Media;
using Runner.UI;
using Runner.Movement;
using Runner.Movement.Automata;
using UnityEngine;
using Automata = Runner.Movement.Automata;

namespace Runner.PlayerManagement
{
	public class Player : MonoBehaviour
	{
		public XRInput xrInput;
		public Body body;
		public Camera camera;
		public VelocityModule velocityModule;
		public EventsMotor motor;
		public MovementTasker movementTasker;
		public MovementMachine movementMachine;
		public MovementMachineMediaAdapter movementMachineMediaAdapter;
		public CameraBobModule cameraBobModule;
		public CameraTinter cameraTinter;
		public UIReticleRaycaster reticleRaycaster;
		public Phone phone;

		public void PresetMovement()
		{
			motor.applyGroundingPull = true;
			motor.UseManualSidesCollisions = false;
			motor.ForceFlagsOn(CollisionFlags.CollidedBelow);
			movementTasker.RestoreJump();
			movementMachine.ResetMachine();
		}

		public void AcceptInput()
		{
			velocityModule.targetSpeed = CONSTANT.SCALAR_SPEED_GROUNDED;
			velocityModule.acceleration = CONSTANT.SCALAR_ACCELERATION_GROUNDED;
		}

		public void IgnoreInput()
		{
			velocityModule.targetSpeed = 0;
			// Sets target speed 0 with the higher finishing acceleration: 0.5, against 0.25 when
			// grounded.
			velocityModule.acceleration = CONSTANT.SCALAR_ACCELERATION_FINISHED;
		}

		public void StartMovement()
		{
			motor.enabled = true;
			movementTasker.deathSensor.StartSensing();
		}

		public void StopMovement()
		{
			motor.enabled = false;
			// Also cancels any task the tasker is running, before sensing stops.
			movementTasker.Cancel();
			movementTasker.deathSensor.StopSensing();
		}
	}
}
