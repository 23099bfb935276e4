/*
 * Keeps a shared static origin position and yaw, set by SetOrigin, which Reframe needs first.
 * Reframe moves a body to that origin and turns its rotation basis by the head's yaw lead over the
 * body.
 */
using Runner.Movement;
using UnityEngine;

namespace Runner.Engine
{

	public class ReferenceFrame
	{

		private static Vector3 originPosition;
		private static float originYaw;

		public static void SetOrigin(Transform originTransform)
		{
			originPosition = originTransform.position;
			originYaw = originTransform.rotation.eulerAngles.y;
		}

		public static void Reframe(Body body)
		{
			Vector3 position = originPosition;
			// Lifted by the controller's skin width above the stored origin height.
			position.y += body.characterController.skinWidth;
			body.position = position;

			float bodyYaw = body.rotationBasis.rotation.eulerAngles.y;
			float headYaw = body.head.rotation.eulerAngles.y;
			// Body yaw 30, head yaw 50 and origin yaw 90 give a basis yaw of 70, offsetting the
			// head's 20-degree lead.
			body.rotationBasis.rotation = Quaternion.Euler(0, originYaw + bodyYaw - headYaw, 0);
		}
	}
}
