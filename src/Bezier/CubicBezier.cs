/*
 * Evaluates cubic Bézier segments built from control-point groups. A segment can be evaluated at
 * one parameter, sampled at evenly spaced parameters into a Curve2D, or evaluated lazily from a
 * stream of parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Bezier
{

	public static class CubicBezier
	{
		/// <term>
		/// The default step count used for the <see cref="Bezier(ControlPointGroup2D)"/> method.
		/// </term>
		public static int defaultStepCount = 8;

		public static Curve2D Bezier(ControlPointGroup2D group)
		{
			return Bezier(group, defaultStepCount);
		}

		/// <summary>
		/// Returns a function evaluated at the given steps.
		/// </summary>
		public static Curve2D Bezier(ControlPointGroup2D group, int stepCount)
		{
			float t = 0f;
			// With stepCount 5, dt is 0.25 and t runs 0, 0.25, 0.5, 0.75, 1, so both endpoints are
			// sampled. With stepCount 1, dt is infinite but only t = 0 is used. Because t is
			// accumulated, the last value can differ slightly from exactly 1.
			float dt = 1f / (stepCount - 1);

			Vector2[] points = new Vector2[stepCount];
			for (int i = 0; i < stepCount; i++)
			{
				points[i] = GetPoint(group, t);
				t += dt;
			}

			return new Curve2D(points);
		}

		/// <summary>
		/// Yields one point per value the parameter enumerator produces, computed only as the
		/// caller iterates.
		/// </summary>
		public static IEnumerator<Vector2> Bezier(ControlPointGroup2D group, int stepCount, IEnumerator<float> parameterEnumerator)
		{
			while (parameterEnumerator.MoveNext())
			{
				yield return GetPoint(group, parameterEnumerator.Current);
			}
		}

		public static Vector3 GetPoint(ControlPointGroup group, float t)
		{
			// Bernstein weights (1-t)^3, 3(1-t)^2 t, 3(1-t) t^2 and t^3 sum to 1, so t = 0 returns
			// p0 and t = 1 returns p3.
			float cnt = 1 - t;
			float tsqrd = t * t;
			float cntsqrd = cnt * cnt;
			return
				cntsqrd * cnt * group.p0 +
				3 * cntsqrd * t * group.p1 +
				3 * cnt * tsqrd * group.p2 +
				tsqrd * t * group.p3;
		}

		public static Vector2 GetPoint(ControlPointGroup2D group, float t)
		{
			// The same weights in 2D; at t = 0.5 they are 0.125, 0.375, 0.375 and 0.125.
			float cnt = 1 - t;
			float tsqrd = t * t;
			float cntsqrd = cnt * cnt;
			return
				cntsqrd * cnt * group.p0 +
				3 * cntsqrd * t * group.p1 +
				3 * cnt * tsqrd * group.p2 +
				tsqrd * t * group.p3;
		}
	}
}
