/*
 * Describes a polygon corner in the x-z plane: its position, the directions to its neighbours, and
 * each adjacent edge's side normal, taken from a cross product with up. Extrude moves both edge
 * lines out by a distance and intersects them to place the moved corner.
 */
using UnityEngine;

namespace Cydelor.Polygons
{

	public struct Corner
	{
		public readonly Vector3 position;
		public readonly Vector3 toPrevious;
		public readonly Vector3 previousNormal;
		public readonly Vector3 toNext;
		public readonly Vector3 nextNormal;

		/// <summary>
		/// Keeps the given normals instead of recomputing them; Extrude uses it.
		/// </summary>
		private Corner(Vector3 position, Vector3 toPrevious, Vector3 previousNormal, Vector3 toNext, Vector3 nextNormal)
		{
			this.position = position;
			this.toPrevious = toPrevious;
			this.previousNormal = previousNormal;
			this.toNext = toNext;
			this.nextNormal = nextNormal;
		}

		public Corner(Vector3 position, Vector3 toPrevious, Vector3 toNext)
		{
			this.position = position;
			this.toPrevious = toPrevious;
			// Because toPrevious points back along the edge, both normals equal Cross(travel
			// direction, up) and lie on the same side of the walk. For toNext (1,0,0), nextNormal
			// is (0,0,1).
			this.previousNormal = Vector3.Cross(Vector3.up, toPrevious);
			this.toNext = toNext;
			this.nextNormal = Vector3.Cross(toNext, Vector3.up);
		}

		public Corner Extrude(float amount)
		{
			// When the two edges run straight through the corner, their directions are parallel
			// and GetIntersection2D throws ArithmeticException.
			return new Corner(GeometryHelper.GetIntersection2D(position + previousNormal * amount, -toPrevious, position + nextNormal * amount, -toNext), toPrevious, previousNormal, toNext, nextNormal);
		}

		public Corner ProjectOnFloor()
		{
			// Drops y and renormalizes the directions, so the public constructor recomputes the
			// normals from the flattened edges.
			return new Corner(position: new Vector3(position.x, 0f, position.z),
			  toPrevious: new Vector3(toPrevious.x, 0f, toPrevious.z).normalized,
			  toNext: new Vector3(toNext.x, 0f, toNext.z).normalized);
		}
	}
}
