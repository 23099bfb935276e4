/*
 * Adds frame time to a running total while the component is enabled, and can mark the current
 * total as a key time.
 */
using UnityEngine;

namespace Runner.Engine
{

	public class Stopwatch : MonoBehaviour
	{
		public float TotalDuration { get; private set; }
		public float LastKeyTime { get; private set; }

		protected virtual void Update()
		{
			TotalDuration += Time.deltaTime;
		}

		public void Reset()
		{
			LastKeyTime = 0;
			TotalDuration = 0;
		}

		public void Activate()
		{
			// Toggling enabled pauses and resumes Update, so the total stops growing while
			// disabled.
			enabled = true;
		}

		public void Deactivate()
		{
			enabled = false;
		}

		public void SetKeyTime()
		{
			LastKeyTime = TotalDuration;
		}
	}
}
