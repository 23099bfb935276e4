/*
 * Wraps an array of sampled curve points; it stores the given array reference rather than a copy.
 */
using UnityEngine;

namespace Bezier
{
	public struct Curve2D
	{
		public readonly Vector2[] points;

		public Curve2D(Vector2[] points)
		{
			this.points = points;
		}
	}
}
