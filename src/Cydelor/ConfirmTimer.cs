/*
 * Tracks a confirmation that becomes Ready a fixed duration after SetAcceptTimeAuto arms it. While
 * unarmed or after Clear, AcceptTime is infinite, so Ready stays false. Because this is a struct,
 * arming a copy leaves the original unarmed.
 */
using UnityEngine;

namespace Cydelor
{

	public struct ConfirmTimer
	{
		public readonly float duration;

		public bool Ready
		{
			get
			{
				return Time.time >= AcceptTime;
			}
		}
		public bool ConfirmPending { get; private set; }
		public float AcceptTime { get; private set; }


		public ConfirmTimer(float duration)
		{
			this.duration = duration;
			AcceptTime = float.PositiveInfinity;
			ConfirmPending = false;
		}

		public void SetAcceptTimeAuto()
		{
			AcceptTime = Time.time + duration;
			ConfirmPending = true;
		}

		public void Clear()
		{
			AcceptTime = float.PositiveInfinity;
			ConfirmPending = false;
		}
	}
}
