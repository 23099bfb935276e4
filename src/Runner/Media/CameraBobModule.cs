/*
 * Moves the target vertically along cubic curves: Bob dips and returns it after a landing, scaled
 * by the landing speed, and Stand eases it from its current height back to rest. Bob, Stand and
 * Cancel each stop any running motion first, so only the latest drives the target. Each motion
 * lasts duration seconds, advanced once per fixed update, and ends by setting the target to its
 * local origin. Bob does nothing while camera effects are disabled.
 */
using System.Collections;
using UnityEngine;
using Cydelor.Math;

namespace Runner.Media
{
	public class CameraBobModule : MonoBehaviour, IInterruptable
	{

		public Transform target;
		public float duration;
		public float maxBobDistance;
		public bool enableCameraEffects;

		Polynomial bobFunction;
		Polynomial standFunction;
		float baseBobDistance;
		float bobScaleThreshold;

		protected virtual void Awake()
		{
			this.bobFunction = CalculateCubicCurve(1f, 0f, 0f);
			this.standFunction = CalculateCubicCurve(0f, 0f, 1f);

			this.baseBobDistance = bobFunction.Evaluate(CRITICALVALUE_MAXIMUM_BOB);
			// The curve's value at one third is its largest dip; this ratio is the largest scale,
			// either way, that Bobbing uses.
			this.bobScaleThreshold = maxBobDistance / baseBobDistance;
		}

		public void Bob(float speed)
		{
			if (!enableCameraEffects)
			{
				return;
			}

			StopAllCoroutines();
			StartCoroutine(Bobbing(speed));
		}

		public void Stand()
		{
			StopAllCoroutines();
			StartCoroutine(Standing());
		}

		/// <summary>
		/// Unlike Stand, this snaps straight to rest with no easing.
		/// </summary>
		public void Cancel()
		{
			StopAllCoroutines();
			target.localPosition = Vector3.zero;
		}

		protected virtual IEnumerator Bobbing(float speed)
		{
			float alpha = 0f;
			float alphaStep = Time.fixedDeltaTime / duration;
			// Landing speeds are usually negative, so the target dips; the clamp keeps the dip
			// within maxBobDistance.
			float scale = Mathf.Clamp(speed, -bobScaleThreshold, bobScaleThreshold);

			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			while (alpha < 1f)
			{
				float value = scale * bobFunction.Evaluate(alpha);
				target.localPosition = new Vector3(
					0f,
					value,
					0f);

				// Waiting before advancing alpha shows the curve at zero on the first step; the
				// loop stops below alpha 1, so the line after it sets the exact rest position.
				yield return wait;

				alpha += alphaStep;
			}

			target.localPosition = Vector3.zero;
		}

		protected virtual IEnumerator Standing()
		{
			float alpha = 0f;
			float alphaStep = Time.fixedDeltaTime / duration;
			// Starts from the target's current height, so a Stand that interrupts a Bob eases from
			// wherever the dip had reached.
			float scale = target.localPosition.y;

			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			while (alpha < 1f)
			{
				float value = scale * standFunction.Evaluate(alpha);
				target.localPosition = new Vector3(
					0f,
					value,
					0f);
				yield return wait;

				alpha += alphaStep;
			}

			target.localPosition = Vector3.zero;
		}

		static Polynomial CalculateCubicCurve(float v_0, float v_1, float p_0)
		{
			// Traced for the two calls in Awake: the bob curve gets coefficients 1, -2, 1, 0 and
			// the stand curve gets 2, -3, 0, 1.
			float p_1 = ((-4f * v_0) - (2f * v_1) - (6f * p_0));
			float p_2 = (v_1 - v_0 - p_1);
			return new Polynomial(new float[] { CRITICALVALUE_MAXIMUM_BOB * p_2, p_1 * 0.5f, v_0, p_0 });
		}

		private const float CRITICALVALUE_MAXIMUM_BOB = 1f / 3f;
	}
}
