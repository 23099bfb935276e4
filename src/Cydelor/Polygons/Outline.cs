/*
 * Turns an ordered loop of vertices into corners with neighbour directions, plus per-segment
 * bottom, top and visibility values. Lookups wrap around the loop. GetCornerExtruded moves a
 * corner by a thickness and picks how to move it from the visibility of the two segments that meet
 * there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cydelor.Polygons
{

	public class Outline
	{
		public readonly Corner[] corners;
		public readonly float[] bottoms;
		public readonly float[] tops;
		public readonly bool[] visibilities;
		public int vertexCount
		{
			get
			{
				return corners.Length;
			}
		}

		public Outline(ICollection<Vertex> vertices)
		{
			int count = vertices.Count;

			var positions = new Vector3[count];
			corners = new Corner[count];
			bottoms = new float[count];
			tops = new float[count];
			visibilities = new bool[count];

			int j = 0;
			foreach (var vertex in vertices)
			{
				positions[j] = vertex.position;
				// Values read from vertex j belong to segment j-1→j, so they are stored one slot
				// back; with 4 vertices, vertex 0's values land at index 3 and vertex 1's at index
				// 0.
				int i = (j - 1 + count) % count;

				bottoms[i] = vertex.bottom;
				tops[i] = vertex.top;
				visibilities[i] = vertex.isSegmentVisible;

				j++;
			}

			for (int i = 0; i < count; i++)
			{
				// Neighbours wrap, so corner 0 of 4 uses l = 3 and k = 1. The directions are
				// normalized so the edge normals have unit length and Extrude offsets by the true
				// thickness.
				int k = (i + 1) % count;
				int l = (i - 1 + count) % count;
				Vector3 a = positions[l];
				Vector3 b = positions[i];
				Vector3 c = positions[k];
				corners[i] = new Corner(b, (a - b).normalized, (c - b).normalized);
			}
		}

		public Vector3 GetPosition(int index)
		{
			// Adding vertexCount once maps -1 to the last corner but accepts nothing below
			// -vertexCount. With no corners, the modulo divides by zero.
			index = (index + vertexCount) % vertexCount;
			return corners[index].position;
		}

		public Corner GetCorner(int index)
		{
			index = (index + vertexCount) % vertexCount;
			return corners[index];
		}

		public Corner GetCornerExtruded(int index, float thickness)
		{
			var corner = GetCorner(index);
			Vector3 position;
			// Segment index-1 enters this corner and segment index leaves it. Parallel edges
			// cannot be intersected, and a hidden neighbouring segment means only the other edge's
			// normal offset is used; when both are hidden, the first branch wins.
			if (GeometryHelper.AreCodirectional(corner.toPrevious, corner.toNext) || !GetVisibility(index - 1))
			{
				position = corner.position + corner.nextNormal * thickness;
			}
			else if (!GetVisibility(index))
			{
				position = corner.position + corner.previousNormal * thickness;
			}
			else
			{
				position = corner.Extrude(thickness).position;
			}
            // Builds a fresh corner from the same directions, so its normals are recomputed and it
            // can be extruded again.
            return new Corner(position, corner.toPrevious, corner.toNext);
        }

		public float GetBottom(int index)
		{
			index = (index + vertexCount) % vertexCount;
			return bottoms[index];
		}

		public float GetTop(int index)
		{
			index = (index + vertexCount) % vertexCount;
			return tops[index];
		}

		public bool GetVisibility(int index)
		{
			index = (index + vertexCount) % vertexCount;
			return visibilities[index];
		}
	}
}
