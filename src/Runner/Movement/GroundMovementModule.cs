/*
 * Pauses and resumes the motor, putting vertical velocity to sleep on pause and restarting the
 * motor marked as grounded.
 */
using UnityEngine;

namespace Runner.Movement
{
    public class GroundMovementModule : MonoBehaviour
    {
        public Body body;
        public Motor motor;
        public VelocityModule velocityModule;


        public virtual void PauseMotor()
        {
            motor.enabled = false;
            velocityModule.SleepVertical();
        }
        public virtual void ResumeMotor()
        {
            // Forcing the Below flag before re-enabling means the motor starts as grounded instead
            // of reporting a fresh landing.
            motor.ForceFlagsOn(CollisionFlags.Below);
            motor.enabled = true;
        }
    }
}
