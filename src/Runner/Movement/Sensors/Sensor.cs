/*
 * IsSensing is the component's enabled flag, so stopping a sensor also stops the Unity update
 * callbacks its subclasses rely on.
 */
using UnityEngine;

namespace Runner.Movement.Sensors
{
    public abstract class Sensor : MonoBehaviour
    {
        public virtual bool IsSensing
        {
            get { return enabled; }
            protected set { enabled = value; }
        }

        public virtual void StartSensing()
        {
            IsSensing = true;
        }
        public virtual void StopSensing()
        {
            IsSensing = false;
        }
    }
}
