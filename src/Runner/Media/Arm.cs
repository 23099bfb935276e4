/*
 * Each frame, blends the target's position and rotation between the focused and away poses by how
 * far the main player's vision points down, snapping to one pose when the blend leaves zero to
 * one.
 */
using UnityEngine;

namespace Runner.Media
{

	public class Arm : MonoBehaviour
	{

		public Transform target;
		public Transform away;
		public Transform focused;
		public float sensitivity;

		protected virtual void Update()
		{
			float cosTheta = -Global.mainPlayer.body.Vision.y;
			float alpha = 1.0f - sensitivity * cosTheta;
			if (alpha <= 0)
			{
				target.position = focused.position;
				target.rotation = focused.rotation;
			}
			else if (alpha >= 1f)
			{
				target.position = away.position;
				target.rotation = away.rotation;
			}
			else
			{
				// With sensitivity 2 and vision y of -0.25, alpha is 0.5, squared to 0.25, so the
				// pose sits a quarter of the way from focused to away.
				alpha *= alpha;
				target.position = Vector3.Lerp(focused.position, away.position, alpha);
				target.rotation = Quaternion.Lerp(focused.rotation, away.rotation, alpha);
			}
		}
	}
}
