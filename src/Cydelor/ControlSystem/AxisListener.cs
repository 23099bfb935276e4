/*
 * Each frame, fires the inherited actions while the named axis is above zero, or below zero when
 * testPositive is false; exactly zero fires neither.
 */
using UnityEngine;

namespace Cydelor.ControlSystem
{
	public class AxisListener : InputListener
	{
		public string axisName;
		public bool testPositive;

		protected virtual void Update()
		{
			if (testPositive)
			{
				if (Input.GetAxis(axisName) > 0.0f)
				{
					actions.Invoke();
				}
			}
			else
			{
				if (Input.GetAxis(axisName) < 0.0f)
				{
					actions.Invoke();
				}
			}
		}
	}
}
