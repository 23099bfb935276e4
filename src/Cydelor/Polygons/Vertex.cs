/*
 * An input point for an outline: a position, bottom and top heights, and whether the segment
 * ending at this vertex is visible. Outline moves these values onto the segment that ends here.
 */
using UnityEngine;

namespace Cydelor.Polygons
{
	public struct Vertex
	{
		public Vector3 position;
		public float bottom;
		public float top;
		public bool isSegmentVisible;

		public Vertex(Vector3 position, float bottom, float top, bool isSegmentVisible)
		{
			this.position = position;
			this.bottom = bottom;
			this.top = top;
			this.isSegmentVisible = isSegmentVisible;
		}
	}
}
