/*
 * Joins two 2D control points into the four points of a cubic Bézier segment, in the order
 * GetPoint weights them: a's anchor and forward handle, then b's back handle and anchor.
 */
using UnityEngine;

namespace Bezier
{

	public struct ControlPointGroup2D
	{
		public ControlPoint2D a, b;

		public Vector2 p0
		{
			get
			{
				return a.position;
			}
		}

		public Vector2 p1
		{
			get
			{
				return a.ForwardHandler;
			}
		}

		public Vector2 p2
		{
			get
			{
				return b.BackHandler;
			}
		}

		public Vector2 p3
		{
			get
			{
				return b.position;
			}
		}

		public ControlPointGroup2D(ControlPoint2D a, ControlPoint2D b)
		{
			this.a = a;
			this.b = b;
		}
	}
}
