/*
 * Joins two control points into the four points of a cubic Bézier segment, in the order GetPoint
 * weights them: a's anchor and forward handle, then b's back handle and anchor.
 */
using UnityEngine;

namespace Bezier
{

	public struct ControlPointGroup
	{
		public ControlPoint a, b;

		public Vector3 p0
		{
			get
			{
				return a.position;
			}
		}

		public Vector3 p1
		{
			get
			{
				return a.ForwardHandler;
			}
		}

		public Vector3 p2
		{
			get
			{
				return b.BackHandler;
			}
		}

		public Vector3 p3
		{
			get
			{
				return b.position;
			}
		}

		public ControlPointGroup(ControlPoint a, ControlPoint b)
		{
			this.a = a;
			this.b = b;
		}
	}
}
