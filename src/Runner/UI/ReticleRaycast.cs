/*
 * Moves the reticle to whatever the head is looking at. Each Update raycasts along the head's
 * forward direction up to maxDistance against collisionMask, places the reticle at the hit and
 * scales it by the hit distance so its apparent size stays constant. On a miss the reticle stays
 * where it was. The hit is kept in hitInfo for subclasses.
 */
using Cydelor;
using Runner.Movement;
using UnityEngine;

namespace Runner.UI
{
	public class ReticleRaycast : Module
	{
		public Body body;
		public Reticle reticle;
		public LayerMask collisionMask;
		public float defaultDistance;
		public float maxDistance;

		protected RaycastHit hitInfo;

		protected virtual void Update()
		{
			UpdateReticle();
		}

		protected virtual bool UpdateReticle()
		{
			Transform cameraTransform = body.head;
			if (!Physics.Raycast(cameraTransform.position, cameraTransform.forward, out hitInfo, maxDistance, collisionMask))
			{
				return false;
			}

			reticle.transform.position = hitInfo.point;
			float distance = hitInfo.distance;
			reticle.transform.localScale = new Vector3(distance, distance, distance);

			return true;
		}

		public void SetDistance(float distance)
		{
			// Sets the local position, unlike UpdateReticle, which uses the world-space hit point.
			reticle.transform.localPosition = new Vector3(0, 0, distance);
			reticle.transform.localScale = new Vector3(distance, distance, distance);
		}

		public override void Activate()
		{
			base.enabled = true;
			reticle.Draw();
		}

		public override void Deactivate()
		{
			base.enabled = false;
			reticle.Cull();
		}

		public override void Initialize()
		{
			SetDistance(defaultDistance);
		}
	}
}
