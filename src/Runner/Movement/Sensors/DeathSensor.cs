/*
 * Raises DetectedDeath on every Update while enabled and the body is at or below criticalHeight,
 * so it keeps firing until a handler moves the body back above it.
 */
using System;
using UnityEngine;

namespace Runner.Movement.Sensors
{
    public class DeathSensor : Sensor
    {
        public Body body;
        public float criticalHeight;

        protected virtual void Update()
        {
            if (body.position.y <= criticalHeight)
            {
                OnDetectDeath(EventArgs.Empty);
            }
        }

		public event EventHandler DetectedDeath;

		protected virtual void OnDetectDeath(EventArgs e)
        {
            DetectedDeath?.Invoke(this, e);
        }
    }
}
