/*
 * Each enabled frame, casts toward the wall; a miss raises ExitedSurface and skips the cancel
 * check, otherwise a confirmed cancel raises Cancelled.
 */
using System;
using UnityEngine;
using Cydelor;

namespace Runner.Movement
{
	public class SlidingModule : WallMovementModule
	{
		protected virtual void Update()
		{
			if (!Physics.Raycast(body.position, -Normal, out var hit, reach, collisionMask))
			{
				OnExitSurface(EventArgs.Empty);
				return;
			}

			if (IsCancelReady())
			{
				OnCancel(EventArgs.Empty);
			}
		}
	}
}
