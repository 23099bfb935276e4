/*
 * Each LateUpdate, once the vertical speed gate passes, casts a ray along the heading and hands
 * any hit to LedgeTester.TestLedge, with the point's height replaced by the hit collider's
 * transform height.
 */
using UnityEngine;

namespace Runner.Movement.Sensors
{
	public class LedgeSensor : Sensor
	{
		public Body body;
		public LedgeTester ledgeTester;
		public VelocityModule velocityModule;
		public LayerMask queryCollisionMask;
		public float queryDistance;

		protected virtual void LateUpdate()
		{
			TestReach();
		}

		protected virtual void TestReach() 
        {
			// Passes when velocity.y is at or above fallSpeedThreshold; with a threshold of -5, -3
			// passes and -8 stops here.
			var falling = body.characterController.velocity.y >= ledgeTester.fallSpeedThreshold;
			if (!falling) 
				return;

			var dir = velocityModule.VirtualHorizontalDirection;
			var result = Physics.Raycast(body.position, dir, out var hit, queryDistance, queryCollisionMask);
			if (result)
			{
				var ledgePosition = hit.point;
				ledgePosition.y = hit.collider.transform.position.y;

				ledgeTester.TestLedge(ledgePosition, hit.normal);
			}
		}
	}
}
